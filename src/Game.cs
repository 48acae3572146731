/*
 * Runs the salon scene: InitGui wires the pause and screenshot buttons, fills icon_names with icon
 * paths for each tool category, then opens category 6. ButtonSignal is the one entry point for
 * menu presses. Id 0 picks a category from Menu: it stores it in table, gives Menu2 that
 * category's icon list, and swaps between the hair and towel sprites on the head. Any other id
 * picks an item in the stored category, which sets a tool, a hair style or a dye colour. A
 * screenshot moves the menus off screen, and Update puts them back after a two-second countdown.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game : MScene
{
    public GameObject pause;
    public GameObject finish;
	public GameObject Monsters;
	public GameObject Menu;
	public GameObject Menu2;
    public GameObject Buttons;
	public Tool tools;
	/// <summary>
	/// The outer index is the category number that ButtonSignal gets with id 0, and each inner list
	/// is the icons Menu2 shows for it; categories 3 to 5 hold one entry, and ButtonSignal hides
	/// Menu2 for them.
	/// </summary>
	public List<List<string>> icon_names;
	
	public bool sortByLayer = true;
	/// <summary>
	/// color and hair_name are joined into the hair sprite path "art/"+hair_name+color, for example
	/// "art/hair1_black".
	/// </summary>
	string color="black";
	string hair_name="hair1_";
	/// <summary>
	/// The last category chosen through id 0; it decides how later item presses are handled.
	/// </summary>
	int table;
	bool foto=false;
	/// <summary>
	/// Seconds left before the menus return after a screenshot; it counts down only while foto is
	/// true and is reset to 2.
	/// </summary>
	double time = 2;
	Vector3 oldMenu;
	Vector3 oldMenu2;
	Vector3 oldButtons;
    public GameObject Mask;


    protected override void InitGui()
    {
        base.InitGui();

        getButton("PauseBtn").onDown = delegate(MButton a) { getSound("DownSnd").play(); };

        getButton("PauseBtn").onClick = delegate(MButton a)
        {
            getSound("UpSnd").play();

            showPause();
        };
		
		getButton("ScreenShot").onClick = delegate(MButton a)
        {
			GameObject.Find("ring").GetComponent<MSound>().play();
			// The current positions are saved before the menus move to x -100, so Update can put
			// them back once the capture delay ends.
			oldMenu=Menu.transform.position;
			oldMenu2=Menu2.transform.position;
			Menu.transform.position=new Vector3(-100, 0, 0);
			Menu2.transform.position=new Vector3(-100, 0, 0);
			oldButtons=Buttons.transform.position;
			Buttons.transform.position=new Vector3(-100, 0, 0);
			StartCoroutine(ScreenshotManager.Save("Monster_Family", "Fluffy Monster Salon", false));
			foto=true;
        };
		
				
		icon_names=new List<List<string>>();
		icon_names.Add(new List<string>());
		icon_names[0].Add("art/hair_dye_black");
		icon_names[0].Add("art/hair_dye_blue");
		icon_names[0].Add("art/hair_dye_green");
		icon_names[0].Add("art/hair_dye_red");
		icon_names[0].Add("art/hair_dye_violet");
		icon_names.Add(new List<string>());
		icon_names[1].Add("art/icon_hair1_black");
		icon_names[1].Add("art/icon_hair2_black");
		icon_names[1].Add("art/icon_hair3_black");
		icon_names[1].Add("art/icon_hair4_black");
		icon_names[1].Add("art/icon_hair5_black");
		icon_names.Add(new List<string>());
		icon_names[2].Add("art/mask_icon");
		icon_names[2].Add("art/mask_icon2");
		icon_names[2].Add("art/mask_icon3");
		icon_names[2].Add("art/mask_icon4");
		icon_names.Add(new List<string>());			   
		icon_names[3].Add(string.Empty);		
		icon_names.Add(new List<string>());			   
		icon_names[4].Add(string.Empty);
		icon_names.Add(new List<string>());			   
		icon_names[5].Add(string.Empty);	
		icon_names.Add(new List<string>());			   
		icon_names[6].Add("art/towel_icon");
		icon_names[6].Add("art/soap_icon");
		icon_names[6].Add("art/b_shower");

        if (sortByLayer)
        {
            distribToLayer();
        }
				
		// The scene opens on category 6, so Menu2 shows the towel, soap and shower icons and the
		// head shows the towel.
		ButtonSignal(0,6);
		Menu.GetComponent<ButtonMenu>().sdvig=2;
		Menu.GetComponent<ButtonMenu>().SdvigRefresh();
    }
	
	public void ButtonSignal(int id, int signal)
	{
		if(id==0)
		{			
			table=signal;
			Debug.Log(signal.ToString());
			if(signal==1)
			{
				for(int i=1;i<6;i++)
					icon_names[1][i-1]="art/icon_hair"+i.ToString()+"_"+color;
			}
			Menu2.GetComponent<ButtonMenu>().names=icon_names[signal];
			Menu2.GetComponent<ButtonMenu>().SdvigRefresh();
			// Categories 3 to 5 have no item list, so their tool is set at once with item 0 and
			// Menu2 is hidden.
			if(signal>=3 && signal <=5)
			{
				tools.SetTool(table,0);
				Menu2.SetActive(false);
			}else
			
				Menu2.SetActive(true);
			// Dye and style (0 and 1) need the hair visible, so the towel is cleared; every other
			// category shows the towel and hides the hair.
			if(signal==1 || signal==0)
			{
				GameObject.Find("head_towel").GetComponent<SpriteRenderer>().sprite=null;
				GameObject.Find("hair").GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>("art/"+hair_name+color);
			}else
			{
				GameObject.Find("head_towel").GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>("art/head_towel");
				GameObject.Find("hair").GetComponent<SpriteRenderer>().sprite=null;
			}
		}else
		{
			// A nonzero id is an item press, and signal is its index in the current category's
			// icon list.
			switch(table)
			{
				case 6:
					tools.animation=false;
					tools.SetTool(table,signal);
					break;
				case 2:
					tools.animation=false;
					tools.SetTool(table,signal);
					break;
				case 1: 
					// Item index 2 gives "hair3_", which matches the icon art/icon_hair3_ plus the
					// colour.
					hair_name="hair"+(1+signal)+"_";
		     		GameObject.Find("hair").GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>("art/"+hair_name+color);
					break;
				case 0:
					// A signal outside 0 to 4 keeps the old colour, but the hair sprite is still
					// reloaded.
					switch(signal)
					{
						case 0:
							color="black";
							break;
						case 1:
							color="blue";
							break;
						case 2:
							color="green";
							break;
						case 3:
							color="red";
							break;
						case 4:
							color="violet";
							break;
					}
					GameObject.Find("hair").GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>("art/"+hair_name+color);
					break;
			}			
		}	
	}

    void showPause()
    {
        // No new dialog is created while a popup is already shown, so pause dialogs do not stack.
        if (MPopup.shown) return;

        Instantiate(pause);
    }

    void showFinish(string text)
    {
        if (MPopup.shown) return;

        GameObject obj = Instantiate(finish) as GameObject;

        MFinish dialog = obj.GetComponent<MFinish>();
        dialog.label.text = text;
    }

    void Complete(bool complete, int stars)
    {
        showFinish(Localization.getText(complete?"win":"lose"));

        if (complete)
        {
            MApplication.instance.profile.setStars(MApplication.instance.currentLevel, stars);
            // Mathf.Max keeps the unlocked level count from going down when an earlier level is
            // completed again.
            MApplication.instance.profile.levels = Mathf.Max(MApplication.instance.profile.levels, MApplication.instance.currentLevel + 1);
        }
        else
        {

        }
    }

    protected override void OnBackClick()
    {
        base.OnBackClick();

        // Back opens the pause dialog only if the game is not already paused.
        if (!MApplication.instance.pause)
        {
            showPause();
        }
    }
	
	void Update()
	{
		if(foto)
		{
			// After time drops to zero or below, the saved positions come back and the countdown
			// is reset for the next screenshot.
			if(time>0)
					time-=Time.deltaTime;
				else
				{
					time=2;
					foto=false;
					Menu.transform.position=oldMenu;
					Menu2.transform.position=oldMenu2;
		            Buttons.transform.position=oldButtons;
				}
		}
	}
}
