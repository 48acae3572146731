using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling strip: a background (Podlojka), two arrows (NextButton) and a fixed number of item
/// buttons. Item k shows names[(sdvig + k) % names.Count]; a click on it passes id and that index to
/// Game.ButtonSignal.
/// </summary>
public class ButtonMenu : MonoBehaviour
{
    const int count = 5;
    public Game game;
    public int id;
    public List<string> names;
    public string podlojka;
    public string next;
    public string pred = string.Empty;
    public bool vertical;
    public float rotation;
    public bool scale;
    public int sdvig;
    List<GameObject> items = new List<GameObject>();

    // The parts are built in Awake, so that Game.InitGui finds them.
    void Awake()
    {
        GameObject background = Part("podlojka", 0);
        background.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("art/" + podlojka);
        background.AddComponent<Podlojka>();
        Button("next").AddComponent<NextButton>().next = true;
        Button("pred").AddComponent<NextButton>().next = false;
        for (int k = 0; k < count; k++)
        {
            int place = k;
            GameObject item = Button("Item" + k);
            item.GetComponent<MButton>().onClick = delegate(MButton a) { game.ButtonSignal(id, (sdvig + place) % names.Count); };
            items.Add(item);
        }
    }

    GameObject Part(string name, int order)
    {
        GameObject part = new GameObject(name);
        part.AddComponent<SpriteRenderer>().sortingOrder = order;
        part.AddComponent<MSprite>();
        part.transform.parent = transform;
        part.transform.position = transform.position;
        return part;
    }

    GameObject Button(string name)
    {
        GameObject button = Part(name, 1);
        button.AddComponent<MButton>();
        return button;
    }

    public void SdvigRefresh()
    {
        for (int k = 0; k < count; k++)
        {
            items[k].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(names[(sdvig + k) % names.Count]);
        }
    }

    /// <summary>
    /// Puts the arrows near the ends of the background and spreads the items evenly between them,
    /// along y when vertical and along x otherwise.
    /// </summary>
    public void Initial(float width, float height)
    {
        foreach (NextButton arrow in GetComponentsInChildren<NextButton>())
        {
            arrow.Initial(0.9f, width, 0f);
        }
        for (int k = 0; k < count; k++)
        {
            float along = width * 0.9f * ((k + 1f) / (count + 1) - 0.5f);
            items[k].transform.position = transform.position + (vertical ? new Vector3(0f, along, 0f) : new Vector3(along, 0f, 0f));
        }
    }
}
