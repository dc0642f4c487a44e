using UnityEngine;
using LitJson;

public class TargetManager
{
    public static int[] TASKSIDS;
    /// <summary>
    /// Stays null until setTargetManager is called.
    /// </summary>
    public static TargetManager instance;
    
    // constructs the target manager
    public TargetManager()
    {
    }

    // set the target manager
    public static void setTargetManager(TargetManager manager)
    {
        // Replaces any earlier instance; the last manager passed in is the one shared.
        instance = manager;
    }
}
