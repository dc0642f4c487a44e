/*
 * Removes the UIPanel component from its own GameObject in Awake and again in Start, and keeps
 * references to an icon and an amount label.
 */
using UnityEngine;

public class GridAward : MonoBehaviour 
{
    public IconGrid icon;

    public UILabel amount;

   
    private void Awake()
    {
        UIPanel up = GetComponent<UIPanel>();
        DestroyImmediate(up);
    }

    private void Start()
    {
        UIPanel up = GetComponent<UIPanel>();
        DestroyImmediate(up);
    }
}
