/// <summary>
/// подложка для контрола
/// </summary>
using UnityEngine;

public class Podlojka : MonoBehaviour {

		public enum AligmentType
		{    
		   Top            = 0, // по верху экрана
		   Bottom         = 1, // по низу экрана
		   Left           = 2, // по левому краю экрана
		   Left_Top       = 3, // по левому верхнему углу экрана
		   Left_Bottom    = 4, // по левому нижнему углу
		   Right          = 5, // по правому краю
		   Right_Top      = 6, // по правому верхнему
		   Right_Bottom   = 7, // по правому нижнему
		   NONE           = 8  // ничего не делать со смещением
		}
		public string name;

	/// <summary>
    /// инициализация
    /// </summary>
	void Start () {
		 
		 // All settings come from the parent ButtonMenu, which must exist.
		 name = transform.parent.GetComponent<ButtonMenu> ().podlojka;
		 float angle = transform.parent.GetComponent<ButtonMenu> ().rotation;
		 transform.Rotate (0f, 0f, angle);
		 bool scale = transform.parent.GetComponent<ButtonMenu> ().scale;
		 float width = GetComponent<MSprite>().width;
		 float height=GetComponent<MSprite>().height;
		 // Stretches only x so the strip spans the world view width. Sprite width 2 and view width
		 // 10 give scale 5, and height passes through unchanged.
		 if (scale) {
			 float scaleX = MApplication.instance.worldViewArea.width;
			 transform.localScale = new Vector3(scaleX/width,1f,1f);
		
			width = scaleX; 
		 }
		 // Initial receives the stretched width, not the sprite's own.
		 transform.parent.GetComponent<ButtonMenu> ().Initial (width,height);
	}
	
	
	void Update () {
		
	}
}
