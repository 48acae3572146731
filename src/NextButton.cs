/// <summary>
/// кнопка для контрола
/// </summary>
using UnityEngine;

/// <summary>
/// Steps the parent ButtonMenu's sdvig one place forward (when next is set) or back on click, then
/// calls SdvigRefresh; Initial places the button beside the parent.
/// </summary>
public class NextButton : MonoBehaviour {
	int max;
	public bool next;
	public bool flag;
	// Use this for initialization
	void Start () {
		max = transform.parent.GetComponent<ButtonMenu> ().names.Count;
		if (next) {
			GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("art/" + transform.parent.GetComponent<ButtonMenu> ().next);
			GetComponent<MButton> ().onClick = delegate (MButton a) {
				
				GameObject.Find("UpSnd").GetComponent<MSound>().play();
				
				
				// Count is read again on each click, so a change to the names list after Start is
				// taken into the wrap.
				max=transform.parent.GetComponent<ButtonMenu>().names.Count;
				// With 4 names, sdvig 3 steps to (3+1)%4 = 0; an empty names list makes the modulo
				// throw.
				transform.parent.GetComponent<ButtonMenu> ().sdvig = (transform.parent.GetComponent<ButtonMenu> ().sdvig + 1) % max;
				transform.parent.GetComponent<ButtonMenu> ().SdvigRefresh ();
			};
		} else {
			var t = transform.parent.GetComponent<ButtonMenu> ().pred;
			// Without a pred sprite, the back button reuses the next sprite turned 180 degrees to
			// point the other way.
			if (t == string.Empty) {
				GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("art/" + transform.parent.GetComponent<ButtonMenu> ().next);
				transform.Rotate(0f,0f,180f);
			}
			else{
				GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("art/" + t);
			}
			GetComponent<MButton> ().onClick = delegate (MButton a) {
				
				GameObject.Find("UpSnd").GetComponent<MSound>().play();
				
				
				max=transform.parent.GetComponent<ButtonMenu>().names.Count;
				// Adding max keeps the left side non-negative, since C# % keeps the dividend's
				// sign: with 4 names, sdvig 0 steps to (4+0-1)%4 = 3.
				transform.parent.GetComponent<ButtonMenu> ().sdvig = (max+transform.parent.GetComponent<ButtonMenu> ().sdvig-1) % max;
				transform.parent.GetComponent<ButtonMenu> ().SdvigRefresh ();
			};
		}
		if(transform.parent.GetComponent<ButtonMenu>().vertical){
			transform.Rotate(0f,0f,90f);
		}
	}

	/// <summary>
	/// Offsets the button by half of width*Smechenie from the parent, positive for next and
	/// negative for back, along y when vertical and along x otherwise. ysdvig sets the other axis.
	/// Width 4 with Smechenie 1 gives ±2.
	/// </summary>
	public void Initial(float Smechenie, float width, float ysdvig){
		flag = true;
		Debug.Log (width.ToString () + " " + ysdvig.ToString ());
		if (transform.parent.GetComponent<ButtonMenu> ().vertical) {
			if (next) {
				transform.position = new Vector3 (ysdvig, width * Smechenie * 0.5f, 0f) + transform.parent.position;
			
			} else {
				transform.position = new Vector3 (ysdvig, -width * Smechenie * 0.5f, 0f) + transform.parent.position;
			}
		}else {
			if (next) {
				transform.position = new Vector3 (width * Smechenie * 0.5f, ysdvig, 0f) + transform.parent.position;
			
			} else {
				transform.position = new Vector3 (-width * Smechenie * 0.5f, ysdvig, 0f) + transform.parent.position;
			}
		}
	}
	
	

	// Update is called once per frame
	void Update () {

	}
}
