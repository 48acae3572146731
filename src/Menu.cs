/*
 * Main menu scene: the Play and Settings buttons play a sound on press and on release, then load
 * the Game or Settings scene, the title is hidden and the logo is shown, and Back quits.
 */
using UnityEngine;

public class Menu : MScene
{
    public GameObject Title;
    public GameObject Logo;
	

    protected override void InitGui()
    {
        base.InitGui();

		getButton("SettingsBtn").onClick = delegate(MButton a)
        {
            getSound("UpSnd").play();

           Application.LoadLevel("Settings");
        };

        getButton("SettingsBtn").onDown = delegate(MButton a)
        {
            getSound("DownSnd").play();
        };

        getButton("PlayBtn").onClick = delegate(MButton a)
        {
            getSound("UpSnd").play();
	
            Application.LoadLevel("Game");
        };

        getButton("PlayBtn").onDown = delegate(MButton a)
        {
            getSound("DownSnd").play();
        };
				
        Title.renderer.enabled = false;
        Logo.renderer.enabled = true;
        distribToLayer();
    }


    protected override void OnBackClick()
    {
        base.OnBackClick();
        // Back runs the base scene handling first and then quits the application, because this is
        // the top-level screen.
        Application.Quit();
    }
}
