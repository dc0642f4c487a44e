/*
 * Holds one chapter's display texts and part names. getPartName() with no argument returns the
 * part at the index last given to setIndex, and the indexed overload reads the array directly, so
 * either one throws when the index lies outside partNames.
 */
using UnityEngine;

public class ChapterMission {

    private string chapterName;
    private string[] partNames;
    private string describe;
    private int index;
    private string chapterHead;
    private string style;

    public ChapterMission()
    {
    }

    public string getPartName(int index)
    {
        return partNames[index];
    }

    public string getChapterName()
    {
        return chapterName;
    }

    public string getDescribe()
    {
        return describe;
    }

    public void setIndex(int index)
    {
        this.index = index;
    }

    public string getPartName()
    {
        return partNames[index];
    }

    public string getChapterHead()
    {
        return chapterHead;
    }

    public string getStyle()
    {
        return style;
    }
}
