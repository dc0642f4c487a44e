/*
 * Detail view for one skill with two requirement rows. builds[0] compares the player level with
 * PLAYER_LEVEL_LIMITS, and builds[1] compares owned books with MAGIC_NUMS, both indexed by the
 * skill's current level. update switches upButton between a plain upgrade and buy-then-upgrade,
 * and shows and places the reset button only for a skill above level 0. reset replaces the skill
 * with a new level-0 sample and redraws.
 */
using UnityEngine;

public class SkillMore:MonoBehaviour,IView
{
	public SkillItem skillItem;
	public ChangeAttributeEffect skill;
	public	WindowBuildItem[] builds;
	public	NGUI_buttonBase upButton;
	public	NGUI_buttonBase resetButton;

	public void update(){
		if (skill != null){
			// Label and command go back to a plain upgrade on every update. They switch to buying
			// only when the level requirement is met and books are short.
			upButton.transform.FindChild("Label").GetComponent<UILabel>().text = "@uplevel";
			upButton.cmd = "CMD_WINDOW_PLAYER_SKILL_UP";			
			Player player = Player.self;
			skillItem.skill = skill;
			upButton.data = skill;
			skillItem.update();
			bool isLegel;
			string kindLabel1,needLabel1,haveLabel1;
			int needNum1 = TalentManager.PLAYER_LEVEL_LIMITS[skill.getLevel()];
			int haveNum1 = player.getLevel();
			// For example, a limit of 20 with a player level of 18 leaves the tick hidden and
			// colors "Lv.18" red.
			isLegel = needNum1 <= haveNum1 ;
			if(haveNum1 >= needNum1)
			{
				builds[0].okSprite.gameObject.SetActive(true);
			}
			else
			{
				builds[0].okSprite.gameObject.SetActive(false);
			}
			kindLabel1 = Translator.trans("playerlevel");
			needLabel1 = "Lv." + needNum1;
			haveLabel1 = ColorKit.setLabelColor("Lv." + player.getLevel(),isLegel? UILabelColor.WHITE : UILabelColor.RED);
			builds[0].kindLabel.text = kindLabel1;
			builds[0].needLabel.text = needLabel1;
			builds[0].haveLabel.text = haveLabel1;
			
			int index = TalentManager.getEffectIndex(skill.getSid());
			int magicSid = TalentManager.MAGIC_SIDS[index];
			int totalNumber = TalentManager.MAGIC_NUMS[skill.getLevel()];
			int currentNumber =player.getBundle().getPropCount(magicSid);
			Prop prop1 = Prop.factory.newSample(magicSid) as Prop;
			isLegel = totalNumber <= currentNumber;
			if(currentNumber >= totalNumber)
			{
				builds[1].okSprite.gameObject.SetActive(true);
			}
			else
			{
				builds[1].okSprite.gameObject.SetActive(false);
			}
			//购买升级
			if(haveNum1 >= needNum1 && currentNumber < totalNumber)
			{
				upButton.transform.FindChild("Label").GetComponent<UILabel>().text = "@buyuplevel";
				upButton.cmd = "CMD_WINDOW_PLAYER_SKILL_BUYUP";
			}
			kindLabel1 = prop1.getName();
			needLabel1 = totalNumber.ToString();
			haveLabel1 = ColorKit.setLabelColor(currentNumber.ToString(),isLegel? UILabelColor.WHITE : UILabelColor.RED);
			builds[1].kindLabel.text = kindLabel1;
			builds[1].needLabel.text = needLabel1;
			builds[1].haveLabel.text = haveLabel1;
			// At level 0 only the upgrade button shows, centred at x 0. Otherwise the buttons sit
			// at x 126 and -126, and the reset button carries the skill for its event.
			if (skill.getLevel() == 0){
				resetButton.gameObject.SetActive(false);
				upButton.gameObject.SetActive(true);
				upButton.transform.localPosition = new Vector3(0,upButton.transform.localPosition.y,upButton.transform.localPosition.z);
			}else{
				upButton.gameObject.SetActive(true);
				resetButton.gameObject.SetActive(true);
				upButton.transform.localPosition = new Vector3(126,upButton.transform.localPosition.y,upButton.transform.localPosition.z);
				resetButton.transform.localPosition = new Vector3(-126,resetButton.transform.localPosition.y,resetButton.transform.localPosition.z);
				resetButton.data = skill;
			}
		}
	}
	
	/*重置技能*/
	public void reset()
	{
		if(skill != null)
		{
			// A new sample is taken from the factory by sid, so setLevel(0) changes that new
			// object and not the previous instance.
			skill = ChangeAttributeEffect.factory.newSample(skill.getSid()) as ChangeAttributeEffect;
			skill.setLevel(0);
		}
		update();
	}
}
