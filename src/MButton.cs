using UnityEngine;

public class MButton : MonoBehaviour
{
    public delegate void Handler(MButton button);

    public Handler onDown;
    public Handler onClick;

    void OnMouseDown()
    {
        if (onDown != null) onDown(this);
    }

    // Sent on release over the same button.
    void OnMouseUpAsButton()
    {
        if (onClick != null) onClick(this);
    }
}
