/*
 * Fills one row of a ranking list. Each of the three Init methods picks an NGUI color-tag pair,
 * highlighting the player's own row and otherwise choosing by bgType 1 to 3. It wraps every
 * label's text in that pair, sets the star sprite, and picks the background sprite by bgType
 * parity so rows alternate. The methods differ in which values they format with
 * StringKit.intToThousand and in which label receives which value.
 */
using UnityEngine;

public class RankCell : MonoBehaviour {


    public UILabel rankLabel;
    public UILabel playNameLabel;
    public UILabel gradeLabel;
    public UILabel totleStarNumLabel;

    public UISprite startSprite;
    public UISprite bgSprite;

    /// <summary>
    /// The tag pair is kept between calls. When the row is not the player's and bgType is outside 1
    /// to 3, the previous call's tags are reused; before any call both are null, which concatenates
    /// as empty text.
    /// </summary>
    private string colorStart;
    private string colorend;

    /// <summary>
    /// 初始化列表 - 奖章
    /// </summary>
    /// <param name="type">0stime 1medal 2bossmedal</param>
    /// <param name="rank"></param>
    /// <param name="playName"></param>
    /// <param name="grade"></param>
    /// <param name="totleStarNum"></param>
    /// <param name="isShowSprite"></param>
    public void InitRankCell(int type,bool isPlaySelf,string rank,string playName,int grade, int totleStarNum,bool isShowSprite,int bgType)
    {
        // The player's own row takes its tag before bgType is considered.
        if (isPlaySelf)
        {
            colorStart = "[118c0a]";
            colorend = "[-]";
        }
        else
        {
            switch (bgType)
            {
                case 3:
                    colorStart = "[118c0a]";
                    colorend = "[-]";
                    break;
                case 2:
                    colorStart = "[c439ff]";
                    colorend = "[-]";
                    break;
                case 1:
                    colorStart = "[ff7917]";
                    colorend = "[-]";
                    break;
            }
            
        }

        rankLabel.text = colorStart + rank + colorend;
        playNameLabel.text = colorStart + playName + colorend;

        // Type 0 thousand-formats both numbers, type 1 shows them raw, and type 2 formats only a
        // total above 10000. Any other type leaves the grade and total labels unchanged.
        if (type == 0)
        {
            gradeLabel.text = colorStart + StringKit.intToThousand(grade) + colorend;
            totleStarNumLabel.text = colorStart + StringKit.intToThousand(totleStarNum) + colorend;
        }
        else if (type == 1)
        {
            gradeLabel.text = colorStart + grade + colorend;
            totleStarNumLabel.text = colorStart + totleStarNum + colorend;
        }
        else if (type == 2)
        {
            gradeLabel.text = colorStart + grade + colorend;
            // For example 9999 is shown as is, while 12000 goes through intToThousand as a long.
            if (totleStarNum > 10000)
            {
                totleStarNumLabel.text = colorStart + StringKit.intToThousand(long.Parse(totleStarNum.ToString())) + colorend;
            }
            else
            {
                totleStarNumLabel.text = colorStart + totleStarNum + colorend;
            }
        }

        startSprite.enabled = isShowSprite;

        // Even bgType selects icon_bg_box_1 and odd selects icon_bg_box_2, so bgType 3 gives
        // icon_bg_box_2.
        if (bgType % 2 == 0)
        {
            bgSprite.spriteName = "icon_bg_box_1";
        }
        else
        {
            bgSprite.spriteName = "icon_bg_box_2";
        }
   
    }

    public void InitBossRankCell(int type, bool isPlaySelf, string rank, string playName, int grade, string totleStarNum, bool isShowSprite, int bgType)
    {
        if (isPlaySelf)
        {
            colorStart = "[118c0a]";
            colorend = "[-]";
        }
        else
        {
            // Case 3 uses a different tag here than in InitRankCell; cases 1 and 2 match.
            switch (bgType)
            {
                case 3:
                    colorStart = "[00b4ff]";
                    colorend = "[-]";
                    break;
                case 2:
                    colorStart = "[c439ff]";
                    colorend = "[-]";
                    break;
                case 1:
                    colorStart = "[ff7917]";
                    colorend = "[-]";
                    break;
            }

        }

        rankLabel.text = colorStart + rank + colorend;
        playNameLabel.text = colorStart + playName + colorend;

        // totleStarNum arrives as a string and is shown unformatted for every type; only type 0
        // formats the grade.
        if (type == 0)
        {
            gradeLabel.text = colorStart + StringKit.intToThousand(grade) + colorend;
            totleStarNumLabel.text = colorStart + totleStarNum + colorend;
        }
        else if (type == 1)
        {
            gradeLabel.text = colorStart + grade + colorend;
            totleStarNumLabel.text = colorStart + totleStarNum + colorend;
        }
        else if (type == 2)
        {
            gradeLabel.text = colorStart + grade + colorend;
            totleStarNumLabel.text = colorStart + totleStarNum + colorend;
        }

        startSprite.enabled = isShowSprite;

        if (bgType % 2 == 0)
        {
            bgSprite.spriteName = "icon_bg_box_1";
        }
        else
        {
            bgSprite.spriteName = "icon_bg_box_2";
        }

    }


    public void InitAthleticsRankCell(int type, bool isPlaySelf, string playName, int fight, string grade, string rank,int bgType)
    {
        if (isPlaySelf)
        {
            colorStart = "[118c0a]";
            colorend = "[-]";
        }
        else
        {
            switch (bgType)
            {
                case 3:
                    colorStart = "[00b4ff]";
                    colorend = "[-]";
                    break;
                case 2:
                    colorStart = "[c439ff]";
                    colorend = "[-]";
                    break;
                case 1:
                    colorStart = "[ff7917]";
                    colorend = "[-]";
                    break;
            }

        }
        // Labels are used in another order for this list: the rank label shows the name, the name
        // label the formatted fight value, the grade label the rank and the star-count label the
        // grade.
        rankLabel.text = colorStart + playName + colorend;
        playNameLabel.text = colorStart + StringKit.intToThousand(fight) + colorend;

        gradeLabel.text = colorStart + rank + colorend;
        totleStarNumLabel.text = colorStart + grade + colorend;

        // The star sprite is always hidden for this list.
        startSprite.enabled = false;

        if (bgType % 2 == 0)
        {
            bgSprite.spriteName = "icon_bg_box_1";
        }
        else
        {
            bgSprite.spriteName = "icon_bg_box_2";
        }

    }


	

}
