/*
 * Builds a layered sprite figure under this object and switches the variant shown on each layer.
 * Start creates five child sprite objects, whose creation order fixes the child indices that
 * Mutation uses: body, roga, hair, hat, hat2. It also fills eight tables of resource paths, each
 * with a cursor. Mutation steps one table's cursor, maps the table to a child, and loads or clears
 * that child's sprite; hair sprites follow the body variant. UP and DOUN renumber the draw order
 * of all children.
 */
using System.Collections.Generic;
using UnityEngine;

public class Monster : MonoBehaviour {
	/// <summary>
	/// One list of resource paths per table; a table's position here is the number callers pass to
	/// Mutation.
	/// </summary>
	private List<List<string>> names;
	/// <summary>
	/// Current position per table, from 0 to maxIndex; a position equal to maxIndex means that
	/// layer is shown empty.
	/// </summary>
	private List<int> index;
	private List<int> maxIndex;
	/// <summary>
    /// инициализация
    /// </summary>
	
	void Start () {
		GameObject gameObject;
		gameObject = new GameObject();
		gameObject.AddComponent<SpriteRenderer>();
		gameObject.AddComponent<MSprite>();
		gameObject.name = "MonstrrSprite";
		gameObject.transform.position=transform.position;
		gameObject.transform.parent = transform;
		// Only the body starts with a sprite; the other layers start empty, matching their initial
		// cursor of 3 below.
		gameObject.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("art/monster_1");
		gameObject.GetComponent<SpriteRenderer> ().sortingLayerID = 2;
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 1;
		
		gameObject = new GameObject();
		gameObject.AddComponent<SpriteRenderer>();
		gameObject.AddComponent<MSprite>();
		gameObject.name = "roga";
		gameObject.transform.position=transform.position+new Vector3(0.05502009f,	2.228392f	,	0f);
		gameObject.transform.parent = transform;
		gameObject.GetComponent<SpriteRenderer> ().sortingLayerID = 2;
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 2;
		
		gameObject = new GameObject();
		gameObject.AddComponent<SpriteRenderer>();
		gameObject.AddComponent<MSprite>();
		gameObject.name = "hair";
		gameObject.transform.position=transform.position+new Vector3(0.1277424f,	0.4473238f	,	0f);
		gameObject.transform.parent = transform;
		gameObject.GetComponent<SpriteRenderer> ().sortingLayerID = 2;
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 3;
		
		gameObject = new GameObject();
		gameObject.AddComponent<SpriteRenderer>();
		gameObject.AddComponent<MSprite>();
		gameObject.name = "hat";
		gameObject.transform.position=transform.position+new Vector3(0.05502009f,	2.228392f,		0f);
		gameObject.transform.parent = transform;
		gameObject.GetComponent<SpriteRenderer> ().sortingLayerID = 2;
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 4;

		gameObject = new GameObject();
		gameObject.AddComponent<SpriteRenderer>();
		gameObject.AddComponent<MSprite>();
		gameObject.name = "hat2";
		gameObject.transform.position=transform.position+new Vector3(0.02891701f,	-0.3002632f,		0f);
		gameObject.transform.parent = transform;
		gameObject.GetComponent<SpriteRenderer> ().sortingLayerID = 2;
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 4;

		names=new List<List<string>>();
		index = new List<int>();
		maxIndex = new List<int>();
		names.Add(new List<string>());
		names[0].Add("art/monster_1");
		names[0].Add("art/monster_2");
		names[0].Add("art/monster_3");
		// The body cursor starts on its first variant, while every other table starts at maxIndex,
		// the empty position.
		index.Add(0);
		maxIndex.Add(3);
		names.Add(new List<string>());
		names[1].Add("art/roga_1");
		names[1].Add("art/roga_2");
		names[1].Add("art/roga_3");
		index.Add(3);
		maxIndex.Add(3);
		names.Add(new List<string>());
		names[2].Add("art/hair_1");
		names[2].Add("art/hair_2");
		names[2].Add("art/hair_3");
		index.Add(3);
		maxIndex.Add(3);
		names.Add(new List<string>());
		names[3].Add("art/bant_1");
		names[3].Add("art/bant_2");
		names[3].Add("art/bant_3");
		index.Add(3);
		maxIndex.Add(3);
		names.Add(new List<string>());
		names[4].Add("art/hat_1_1");
		names[4].Add("art/hat_1_2");
		names[4].Add("art/hat_1_3");
		index.Add(3);
		maxIndex.Add(3);
		names.Add(new List<string>());
		names[5].Add("art/hat_2_1");
		names[5].Add("art/hat_2_2");
		names[5].Add("art/hat_2_3");
		index.Add(3);
		maxIndex.Add(3);
		names.Add(new List<string>());
		names[6].Add("art/hat_3_1");
		names[6].Add("art/hat_3_2");
		names[6].Add("art/hat_3_3");
		index.Add(3);
		maxIndex.Add(3);
		names.Add(new List<string>());
		names[7].Add("art/kepka_1");
		names[7].Add("art/kepka_2");
		names[7].Add("art/kepka_3");
		index.Add(3);
		maxIndex.Add(3);
		
		Debug.Log(transform.position.y.ToString());
	}
	public void Mutation(int table,bool next){
		
		
		if(next){
			// Each cursor cycles through maxIndex+1 positions, three sprites plus the empty one:
			// forward from 3 wraps to 0, back from 0 wraps to 3.
			index[table]=index[table]+1;
			if(index[table]>maxIndex[table])index[table]=0;
		} else {
			
			index[table]=index[table]-1;
			if(index[table]<0)index[table]=maxIndex[table];
		}
		
		
		Debug.Log(table.ToString()+" "+index[table].ToString()); 
		// Table 0 never rests on the empty slot. Forward from 2 gives 3, which becomes 0, and back
		// from 0 gives 3, which becomes 2.
		if((table==0)&&(index[table]==maxIndex[table])){
			index[table]=next?0:maxIndex[table]-1;
		}
		// Tables 0 to 3 use the child with the same index, table 5 uses hat2 (child 4), and tables
		// 4, 6 and 7 all share the hat child 3.
		int numb=table;
		
		if(numb>3) {
			if(numb==5)numb=4;else numb=3;
		}
		
		// Reaching the empty position clears only this table's child.
		if(table != 0 && index[table]==maxIndex[table]){
			
			transform.GetChild(numb).GetComponent<SpriteRenderer>().sprite=null;	
		} else 
		if(table==2){

			// Hair sprite names carry the body variant: with index[2]=1 and index[0]=2 this loads
			// art/hair_2_monster_3.
			transform.GetChild(numb).GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite> 
				(names[table][index[table]]+"_monster_"+(1+index[0]));
			
		} else {

			// Children 1, 3 and 4 (roga, hat, hat2) are cleared before the load, so choosing any
			// of these leaves only the new one visible among them; the other tables' cursors stay
			// as they were.
			if((numb!=0)&&(numb!=2)) {

				transform.GetChild(1).GetComponent<SpriteRenderer>().sprite=null;
				transform.GetChild(3).GetComponent<SpriteRenderer>().sprite=null;
				transform.GetChild(4).GetComponent<SpriteRenderer>().sprite=null;
								
			}

			transform.GetChild(numb).GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite> (names[table][index[table]]); 
		}
		
		

		// After a body change the hair is reloaded for the new body variant, unless hair sits on
		// its empty position.
		if(table==0)
	   		if(index[2]!=maxIndex[2]) {
			
			
			transform.GetChild(2).GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite> 
				(names[2][index[2]]+"_monster_"+(1+index[0]));
			
		}
		
		
		
		
	}
	/// <summary>
	/// Child a gets order 10+a, so five children use orders 10 to 14; DOUN gives 1+a, orders 1 to
	/// 5.
	/// </summary>
	public void UP(){
		for(int a=0;a<transform.childCount;a++){
			transform.GetChild(a).GetComponent<SpriteRenderer>().sortingOrder=10+a;
		}
	}
	
	public void DOUN(){
		for(int a=0;a<transform.childCount;a++){
			transform.GetChild(a).GetComponent<SpriteRenderer>().sortingOrder=1+a;
		}
	}
	/// <summary>
    /// обработка каждый кадр
    /// </summary>
	void Update () {
		
	}
}
