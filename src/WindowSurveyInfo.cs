/*
 * Fills a scouting report window from one of two mail types. Each setter stores its mail and
 * redraws through ShowUI. ShowUI uses detemail whenever it is set and falls back to resDeteMail
 * only when detemail is null, so once a DetectLogMail has been set, a later resource mail is not
 * shown. Both branches fill the same labels; only the resource branch writes labelPower.
 */
using UnityEngine;
public class WindowSurveyInfo : NGUI_windowBase{
	/*NGUI标签*/
	public UILabel labelTitle;						
	public UILabel labelName;
	public UILabel labelPosition;					//村庄位置
	public UILabel labelUnion;
	public UILabel labelTime;
	public UILabel labelRoad;
	public UILabel labelPower;
	
	/// <summary>
	/// Soldier rows are filled by the mail's name index, so a mail must not carry more names than
	/// these arrays have slots.
	/// </summary>
	public UILabel[] labelSoldierName = new UILabel[3];
	public UILabel[] labelSoldierNum = new UILabel[3];
	public UISprite[] spriteSoldier = new UISprite[3];
	
	/*NGUI组件*/
	public GameObject BGroup ;
	
	public ResourceDetectLogMail resDeteMail;
	public DetectLogMail detemail;
	
		#region methodList
	
	protected override void begin ()
	{
		base.begin ();
		
	}
	
	/// <summary>
	/// Sets the mail that ShowUI checks first.
	/// </summary>
	public void setDetectLogMail(DetectLogMail mail)
	{
		this.detemail = mail;
		ShowUI();
	}
	
	/// <summary>
	/// Shown only while detemail is null.
	/// </summary>
	public void setResDeteMail(ResourceDetectLogMail mail)
	{
		this.resDeteMail = mail;
		ShowUI();
	}
	
	private void ShowUI()
	{
		if(detemail!=null)
		{
			labelTitle.text = Translator.trans("window army bases desc1",detemail.getPlaceName());
			labelName.text = detemail.getPlaceName();
			labelPosition.text = "("+detemail.getPlaceX()+","+detemail.getPlaceY()+")";
			// A null or empty union name shows the translated "null" text; any other name is shown
			// in parentheses.
			if(detemail.getUnionName() == string.Empty || detemail.getUnionName() == null)
			{
				labelUnion.text = Translator.trans("null");
			}
			else
			{
				labelUnion.text = "("+detemail.getUnionName()+")";
			}
			
			// The report time uses DATE_FORMAT1, and the travel time on the next line uses the
			// default DateKit format.
			labelTime.text = DateKit.toString(detemail.getTime(),StringKit.DATE_FORMAT1); 
			labelRoad.text = DateKit.toString(detemail.getDistanceTime());
			
			string[] soldierName = detemail.getSoldierNames();
			int[] soldierNum = detemail.getSoldierNums();
			string[] soldierStyle = detemail.getSoldierStyles();
			int length = soldierName.Length;
			for(int i=0; i<length;i++)
			{
				// A null name skips its row, which keeps whatever that row showed before.
				if(soldierName[i] != null)
				{
					labelSoldierName[i].text = soldierName[i];
					labelSoldierNum[i].text = soldierNum[i].ToString() ;
					spriteSoldier[i].spriteName = "icon_"+soldierStyle[i];
				}
				
			}
			
		}
		else
		{
			if(resDeteMail!=null)
			{
				labelTitle.text = Translator.trans("window army bases desc1",resDeteMail.getPlaceName());
				labelName.text = resDeteMail.getPlaceName();
				labelPosition.text = "("+resDeteMail.getPlaceX()+","+resDeteMail.getPlaceY()+")";
				if(resDeteMail.getUnionName() == string.Empty || resDeteMail.getUnionName() == null)
				{
					labelUnion.text = Translator.trans("null");
				}
				else
				{
					labelUnion.text = "("+resDeteMail.getUnionName()+")";
				}
				
				labelTime.text = DateKit.toString(resDeteMail.getTime(),StringKit.DATE_FORMAT1);
				labelRoad.text = DateKit.toString(resDeteMail.getDistanceTime());
				// Fight power exists only on resource reports; the other branch leaves labelPower
				// as it was.
				labelPower.text = resDeteMail.getFightPower().ToString();
				
				string[] soldierName = resDeteMail.getSoldierNames();
				int[] soldierNum = resDeteMail.getSoldierNums();
				string[] soldierStyle = resDeteMail.getSoldierStyles();
				int length = soldierName.Length;
				for(int i=0; i<length; i++)
				{
					if(soldierName[i] != null)
					{
						labelSoldierName[i].text = soldierName[i];
						labelSoldierNum[i].text = soldierNum[i].ToString() ;
						spriteSoldier[i].spriteName = "icon_"+soldierStyle[i];
					}
					
				}
				
			}
		}
		
	}
	
	#endregion 
}
