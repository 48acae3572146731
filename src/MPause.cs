using UnityEngine;

/// <summary>
/// The pause dialog: ResumeBtn closes it, MenuBtn goes back to the main menu.
/// </summary>
public class MPause : MPopup
{
    protected override void Awake()
    {
        base.Awake();
        MApplication.instance.pause = true;
    }

    void Start()
    {
        foreach (MButton button in GetComponentsInChildren<MButton>())
        {
            if (button.name == "ResumeBtn") button.onClick = delegate(MButton a) { close(); };
            if (button.name == "MenuBtn") button.onClick = delegate(MButton a) { Application.LoadLevel("Menu"); };
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MApplication.instance.pause = false;
    }
}
