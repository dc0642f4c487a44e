/*
 * Tracks which window names were opened through this layer, so that only those are passed on when
 * closed. Opening records the name and asks WindowManager to hide the other windows. Closing
 * forwards only a recorded name, which reactivates the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneManagerLayer {
    private static SceneManagerLayer instance;

    public static SceneManagerLayer Instance {
        get {
            if (instance == null) {
                instance = new SceneManagerLayer();
            }
            return instance;
        }
    }

    private static List<string> nameLists = new List<string>();

    public void setWindowOpen(string name) {
        nameLists.Add(name);
        WindowManager.setWindowOpen(name, true);
    }

    public void setWindowUIOpen(string name) {
        nameLists.Add(name);
        WindowManager.setWindowUIOpen(name, true);
    }

    public void setWindowClose(string name) {
        if (isClose(name)) {
            WindowManager.setWindowOpen(name, false);
        }
    }

    /// <summary>
    /// Each close consumes one record, so a name opened twice is forwarded on two closes and
    /// ignored on a third.
    /// </summary>
    private bool isClose(string name) {
        for (int i = 0; i < nameLists.Count; i++) {
            if (nameLists[i].Equals(name)) {
                nameLists.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
