using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one application object, kept across scenes; MScene makes it.
/// </summary>
public class MApplication : MonoBehaviour
{
    public static MApplication instance;

    public Profile profile = new Profile();
    public int currentLevel;
    // True while the pause dialog is open.
    public bool pause;

    /// <summary>
    /// What the main camera sees, in world units.
    /// </summary>
    public Rect worldViewArea
    {
        get
        {
            Camera camera = Camera.main;
            float height = camera.orthographicSize * 2;
            float width = height * camera.aspect;
            Vector3 center = camera.transform.position;
            return new Rect(center.x - width / 2, center.y - height / 2, width, height);
        }
    }
}

/// <summary>
/// The player's progress while the game runs.
/// </summary>
public class Profile
{
    public int levels;
    Dictionary<int, int> stars = new Dictionary<int, int>();

    public void setStars(int level, int stars)
    {
        this.stars[level] = stars;
    }
}
