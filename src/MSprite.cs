using UnityEngine;

/// <summary>
/// The size of this object's sprite in world units.
/// </summary>
public class MSprite : MonoBehaviour
{
    public float width
    {
        get { return GetComponent<SpriteRenderer>().sprite.bounds.size.x; }
    }

    public float height
    {
        get { return GetComponent<SpriteRenderer>().sprite.bounds.size.y; }
    }
}
