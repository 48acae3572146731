using UnityEngine;

/// <summary>
/// A dialog over the scene; shown is true while one is open.
/// </summary>
public class MPopup : MonoBehaviour
{
    public static bool shown;

    protected virtual void Awake()
    {
        shown = true;
    }

    protected virtual void OnDestroy()
    {
        shown = false;
    }

    protected void close()
    {
        Destroy(gameObject);
    }
}
