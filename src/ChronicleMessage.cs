/*
 * Fills one row of a chronicle list with an entry's time, an optional category badge and the
 * content text. Each of the four setters compares the entry's time with the last entry it saw,
 * kept in its own static field, and shows the time header only when the time changes. Because
 * those fields are static, every row instance shares them, so rows must be filled in display
 * order. setDataAll also shows a badge chosen from the category string, while the other three
 * setters hide it.
 */
using UnityEngine;

public class ChronicleMessage : MonoBehaviour
{
    public UILabel timeLabel;
    public UILabel contentLabel;
    public UISprite annalsType;
    public UISprite lineSprite;
    /// <summary>
    /// The last entry passed to setDataAll, setData, setData1 and setData2 in turn; each is null
    /// until its setter's first call.
    /// </summary>
    public static Annals oldallAnnals;
    public static Annals oldAnnalsTron;
    public static Annals oldAnnalsJour;
    public static Annals oldAnnalsJi;
    public Annals annals = new Annals();
    public GameObject timeObj;
    public GameObject contentObj;

    public void setDataAll(Annals anals, string content)
    {
        annals = anals;
        // Example: entries with times 10:00, 10:00 and 11:00 filled in that order give a header,
        // then no header, then a header.
        if (oldallAnnals == null)
        {
            timeShow(true);
        }
        else if (!annals.getTime().Equals(oldallAnnals.getTime()))
        {
            timeShow(true);
        }
        else
        {
            timeShow(false);
        }
        annalsType.gameObject.SetActive(true);
        // Only the three known categories set a sprite; any other value leaves the badge visible
        // with its previous sprite.
        switch (anals.getannalNameType())
        {
            case "benji":
                annalsType.spriteName = "benji";
                break;
            case "zhanji":
                annalsType.spriteName = "zhanji";
                break;
            case "zhengtu":
                annalsType.spriteName = "zhengtu";
                break;
        }
        contentObj.SetActive(true);
        oldallAnnals = annals;
        contentLabel.text = "     " + content + "\n";
    }

    public void setData(Annals anals, string content)
    {
        annals = anals;
        annalsType.gameObject.SetActive(false);
        if (oldAnnalsTron == null)
        {
            timeShow(true);
        }
        else if (!annals.getTime().Equals(oldAnnalsTron.getTime()))
        {
            timeShow(true);
        }
        else
        {
            timeShow(false);
        }
        contentObj.SetActive(true);
        oldAnnalsTron = annals;
        contentLabel.text = "     " + content + "\n";
    }

    public void setData1(Annals anals, string content)
    {
        annals = anals;
        annalsType.gameObject.SetActive(false);
        if (oldAnnalsJour == null)
        {
            timeShow(true);
        }
        else if (!annals.getTime().Equals(oldAnnalsJour.getTime()))
        {
            timeShow(true);
        }
        else
        {
            timeShow(false);
        }
        contentObj.SetActive(true);
        oldAnnalsJour = annals;
        contentLabel.text = "     " + content + "\n";
    }
    public void setData2(Annals anals, string content)
    {
        annals = anals;
        annalsType.gameObject.SetActive(false);
        if (oldAnnalsJi == null)
        {
            timeShow(true);
        }
        else if (!annals.getTime().Equals(oldAnnalsJi.getTime()))
        {
            timeShow(true);
        }
        else
        {
            timeShow(false);
        }
        contentObj.SetActive(true);
        oldAnnalsJi = annals;
        contentLabel.text = "     " + content + "\n";
    }

    /// <summary>
    /// With the header shown, the time label appears, the divider line is hidden and the content
    /// moves down to local y -21.8. With it hidden, the divider shows and the content sits at y
    /// 7.7. This method reads annals, so each setter assigns that field first.
    /// </summary>
    private void timeShow(bool isShow)
    {
        if (isShow)
        {
            timeObj.SetActive(isShow);
            lineSprite.gameObject.SetActive(!isShow);
            timeLabel.text = annals.getTime();
            contentObj.transform.localPosition = new Vector3(0, -21.8f, 0);
        }
        else
        {
            timeObj.SetActive(isShow);
            lineSprite.gameObject.SetActive(!isShow);
            contentObj.transform.localPosition = new Vector3(0, 7.7f, 0);
        }
    }
}
