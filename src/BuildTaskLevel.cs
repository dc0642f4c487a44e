/*
 * Holds a Build, its BuildLevelUpTask and a WindowPlayer together; all three are set only in the
 * constructor and exposed through getter-only properties.
 */
using UnityEngine;

public class BuildTaskLevel
{
    private Build build;

    public Build Buildc
    {
        get
        {
            return build;
        }
    }

    private BuildLevelUpTask task;

    public BuildLevelUpTask TaskC
    {
        get
        {
            return task;
        }
    }

    private WindowPlayer windowPlay;

    public WindowPlayer PlayWindow
    {
        get
        {
            return windowPlay;
        }
    }

    /// <summary>
    /// Stores the arguments as given, without null checks.
    /// </summary>
    public BuildTaskLevel(Build buildc, BuildLevelUpTask taskc, WindowPlayer window)
    {
        build = buildc;
        task = taskc;
        windowPlay = window;
    }
}
