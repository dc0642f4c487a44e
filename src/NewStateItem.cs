/*
 * Exposes one label field to the editor and has no behavior.
 */
using UnityEngine;

public class NewStateItem : MonoBehaviour
{
    public UILabel labelNum;
}
