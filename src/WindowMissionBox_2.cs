/*
 * Copies a ChapterMission's heading, name, description and sprite style into the chapter header
 * labels.
 */
using UnityEngine;

public class WindowMissionBox_2 : MonoBehaviour
{
	public UILabel chapter;
	public UILabel chapterName;
	public UISprite sprite;
	public UILabel decribe;
	
	public void setData (ChapterMission chapterMission)
	{
		chapter.text = chapterMission.getChapterHead ();
		chapterName.text = chapterMission.getChapterName ();
		decribe.text = chapterMission.getDescribe ();
		sprite.spriteName = chapterMission.getStyle ();
	}
}
