using UnityEngine;

/// <summary>
/// Holds the painting layers, one child named "table_tool" for each mask, tool and bath item.
/// </summary>
public class Tool : MonoBehaviour
{
    public bool animation;

    /// <summary>
    /// The layer of that table and tool draws; every other layer does not.
    /// </summary>
    public void SetTool(int table, int tool)
    {
        foreach (TexturPopupTexture layer in GetComponentsInChildren<TexturPopupTexture>())
        {
            layer.exist = layer.gameObject.name == table + "_" + tool;
        }
    }
}
