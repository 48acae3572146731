/*
 * A popup dialog that holds a reference to a TextMesh label.
 */
using UnityEngine;

public class MFinish : MPopup
{
    public TextMesh label;
}
