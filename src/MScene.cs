using UnityEngine;

/// <summary>
/// Base of the scenes' own scripts: builds the GUI at Start and hears the back key.
/// </summary>
public class MScene : MonoBehaviour
{
    void Awake()
    {
        if (MApplication.instance == null)
        {
            GameObject app = new GameObject("MApplication");
            DontDestroyOnLoad(app);
            MApplication.instance = app.AddComponent<MApplication>();
        }
    }

    void Start()
    {
        InitGui();
    }

    protected virtual void InitGui()
    {
    }

    protected virtual void OnBackClick()
    {
    }

    // LateUpdate, because a scene that declares its own Update would hide a base Update.
    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClick();
        }
    }

    protected MButton getButton(string name)
    {
        return GameObject.Find(name).GetComponent<MButton>();
    }

    protected MSound getSound(string name)
    {
        return GameObject.Find(name).GetComponent<MSound>();
    }

    /// <summary>
    /// Orders the sprites below this object by their z: the nearer one (smaller z) is drawn later.
    /// </summary>
    protected void distribToLayer()
    {
        foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>())
        {
            sprite.sortingOrder = (int)(-10 * sprite.transform.position.z);
        }
    }
}
