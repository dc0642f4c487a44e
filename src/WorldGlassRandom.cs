/*
 * Fills the cells under one ground tile with sprite names and tags each cell with its world grid
 * coordinate. Start draws a random 40-entry layout with map, paints the children in order, and
 * after 3.5 seconds runs RecordXY; WindowWorldBackGround calls RecordXY again whenever tiles move.
 * RecordXY derives each child's coordinate from its position plus the tile's, stores it in
 * MapGlass.worldPosition, and paints cells where both coordinates are even with GLASS7, the rest
 * from the layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldGlassRandom : MonoBehaviour
{
    Texture2D uiT;
    UIAtlas Atals;

    public const string GLASS1 = "build_glass_1";
    public const string GLASS2 = "build_glass_2";
    public const string GLASS3 = "build_glass_3";
    public const string GLASS4 = "build_glass_4";
    public const string GLASS5 = "build_glass_5";
    public const string GLASS6 = "build_glass_6";
    public const string GLASS7 = "build_glass_7";
    public const string GLASS8 = "build_glass_8";

    public const int START_INDEX = 1;
    public const int END_INDEX = 8;

    List<string> glassTable = new List<string>();
    string[] maps;
    int[] glassCounts = new int[8];

    WorldXYPosition worldxyPosition;

    void Start()
    {
        for (int i = START_INDEX; i <= END_INDEX; i++)
        {
            glassTable.Add("build_glass_" + i);
        }

        maps = map();
        int o = 0;
        // Children are painted in transform order, so there may be at most 40 of them, and
        // RecordXY relies on the same order to pair each child with its layout entry.
        foreach (Transform child in transform)
        {
            child.GetComponent<UISprite>().spriteName = maps[o];
            o++;
        }

        StartCoroutine(RecordXY(3.5f));
    }

    /// <summary>
    /// 将精灵切换（修改）之后，记录新的坐标 
    /// 每修改一次紧随执行一次
    /// </summary>
    /// <param name="waittime">页面停留切换时间（相当与帧执行，无视觉存在，可为0f）.</param>
    public IEnumerator RecordXY(float waittime)
    {
        // After the wait, does the same work as RecordXY().
        yield return new WaitForSeconds(waittime);

        int index = 0;
        foreach (Transform child in transform)
        {
            child.GetComponent<MapGlass>().worldPosition.x = XYPosition(child, transform).x;
            child.GetComponent<MapGlass>().worldPosition.y = XYPosition(child, transform).y;
            if (child.GetComponent<MapGlass>().worldPosition.x % 2 == 0 && child.GetComponent<MapGlass>().worldPosition.y % 2 == 0)
            {
                child.GetComponent<UISprite>().spriteName = GLASS7;
            }
            else
            {
                child.GetComponent<UISprite>().spriteName = maps[index];
            }

            index++;
        }
    }
    /// <summary>
    /// 逐行记录 
    /// </summary>
    public void RecordXY()
    {
        // index walks maps in the order Start painted them, so a cell that no longer sits on an
        // even pair returns to its own random sprite.
        int index = 0;
        foreach (Transform child in transform)
        {
            child.GetComponent<MapGlass>().worldPosition.x = XYPosition(child, transform).x;
            child.GetComponent<MapGlass>().worldPosition.y = XYPosition(child, transform).y;
            // In C#, -1 % 2 is -1, so cells clamped to -1 never count as even; world (2, 4) gets
            // GLASS7, while (2, 3) keeps its layout sprite.
            if (child.GetComponent<MapGlass>().worldPosition.x % 2 == 0 && child.GetComponent<MapGlass>().worldPosition.y % 2 == 0)
            {
                child.GetComponent<UISprite>().spriteName = GLASS7;
            }
            else
            {
                child.GetComponent<UISprite>().spriteName = maps[index];
            }
            index++;
        }
    }


    /// <summary>
    /// 返回结果给世界地图记录所在坐标
    /// 原理：计算物体和父物体坐标中心值
    /// </summary>
    /// <returns>The position.</returns>
    /// <param name="child">Child.</param>
    /// <param name="parents">Parents.</param>
    private WorldXYPosition XYPosition(Transform child, Transform parents)
    {
        // Cells are 128 units wide and 120 high with a 60-unit vertical offset, measured with the
        // tile's own position added; x of 200 + 184 = 384 gives 3, and y of 100 + 200 - 60 = 240
        // gives 2. Any negative result is reported as -1.
        int tempxCoordinate = Mathf.RoundToInt((child.localPosition.x + parents.localPosition.x) / 128f);
        int tempyCoordinate = Mathf.RoundToInt((child.localPosition.y + parents.localPosition.y - 60f) / 120f);
        if (tempxCoordinate < 0)
        {
            tempxCoordinate = -1;
        }
        if (tempyCoordinate < 0)
        {
            tempyCoordinate = -1;
        }
        // Fills the shared worldxyPosition field and returns it; RecordXY calls this twice per
        // child and reads one coordinate each time.
        worldxyPosition.x = tempxCoordinate;
        worldxyPosition.y = tempyCoordinate;
        return worldxyPosition;
    }

    public IEnumerator ResetName(float waittime)
    {
        // After the wait, renames the children the same way ResetName() does.
        yield return new WaitForSeconds(waittime);

        int index = 0;

        foreach (Transform child in transform)
        {
            child.name = xyString(child, transform);
            index++;
        }
    }

    /// <summary>
    /// Renames each child from xyString for the tile's current position.
    /// </summary>
    public void ResetName()
    {
        int index = 0;

        foreach (Transform child in transform)
        {
            child.name = xyString(child, transform);
            index++;
        }
    }

    /// <summary>
    /// Same mapping as XYPosition, but the two numbers are concatenated, so (3, -1) becomes "3-1",
    /// and (1, 12) and (11, 2) both become "112".
    /// </summary>
    private string xyString(Transform child, Transform parents)
    {
        int tempxCoordinate = Mathf.RoundToInt((child.localPosition.x + parents.localPosition.x) / 128f);
        int tempyCoordinate = Mathf.RoundToInt((child.localPosition.y + parents.localPosition.y - 60f) / 120f);
        if (tempxCoordinate < 0)
        {
            tempxCoordinate = -1;
        }
        if (tempyCoordinate < 0)
        {
            tempyCoordinate = -1;
        }
        return tempxCoordinate.ToString() + tempyCoordinate.ToString();
    }

    /// <summary>
    /// 地图初始化
    /// </summary>
    /// <returns>The map.</returns>
    private string[] map()
    {

        // Builds the 40-entry layout: when the first draw is 0, one of the innerCells indices gets
        // GLASS2; then a drawn number of random slots get GLASS6; every slot still null becomes
        // GLASS8.
        string[] cups = new string[40];

        int[] innerCells = new int[] { 7, 8, 9, 12, 13, 14, 17, 18, 19, 22, 23, 24, 27, 28, 29 };

        int r = RandomKit.randomValue(0, 2);

        if (r == 0)
        {
            r = RandomKit.randomValue(0, 15);
            cups[innerCells[r]] = GLASS2;
        }

        r = RandomKit.randomValue(1, 3);

        for (int j = 0; j < r; j++)
        {

            // Slots may repeat and may overwrite the GLASS2 cell, so draws of 5 and 5 mark only
            // slot 5.
            int i = RandomKit.randomValue(0, 40);
            cups[i] = GLASS6;
        }

        // This pass leaves no null names for Start or RecordXY to assign.
        for (int j = 0; j < 40; j++)
        {
            if (cups[j] == null)
            {
                cups[j] = GLASS8;
            }
        }

        return cups;
    }

    private List<string> mapGlass()
    {

        List<string> cups = new List<string>();

        int index = 0;
    
        while(cups.Count < 40) {

            if(glassTable.Count > 0) {

                index = RandomKit.randomValue(0,glassTable.Count-1);

            }

            if(glassTable[index] == GLASS1) {
                if(glassCounts[0] < 8) {
                    cups.Add(glassTable[index]);
                    glassCounts[0]++;
                }else {
                    glassTable.RemoveAt(index);
                }
            }else if(glassTable[index] == GLASS2) {
                if(glassCounts[1] < 8) {
                    cups.Add(glassTable[index]);
                    glassCounts[1]++;
                }else {
                    glassTable.RemoveAt(index);
                }
            }else if(glassTable[index] == GLASS3) {
                if(glassCounts[2] < 4) {
                    cups.Add(glassTable[index]);
                    glassCounts[2]++;
                }else {
                    glassTable.RemoveAt(index);
                }
            }else if(glassTable[index] == GLASS4) {
                if(glassCounts[3] < 4) {
                    cups.Add(glassTable[index]);
                    glassCounts[3]++;
                }else {
                    glassTable.RemoveAt(index);
                }
            }else if(glassTable[index] == GLASS5) {
                if(glassCounts[4] < 4) {
                    cups.Add(glassTable[index]);
                    glassCounts[4]++;
                }else {
                    glassTable.RemoveAt(index);
                }
            }else if(glassTable[index] == GLASS6) {
                if(glassCounts[5] < 4) {
                    cups.Add(glassTable[index]);
                    glassCounts[5]++;
                }else {
                    glassTable.RemoveAt(index);
                }
            }else if(glassTable[index] == GLASS7) {
                if(glassCounts[6] < 4) {
                    cups.Add(glassTable[index]);
                    glassCounts[6]++;
                }else {
                    glassTable.RemoveAt(index);
                }
            }else if(glassTable[index] == GLASS8) {
                if(glassCounts[7] < 4) {
                    cups.Add(glassTable[index]);
                    glassCounts[7]++;
                }else {
                    glassTable.RemoveAt(index);
                }
            }
       }

       return cups;

    }
}
