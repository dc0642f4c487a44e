/*
 * Fills one dragon-trial box from a monster sid, looking the monster up in the given LongTrials.
 * When the lookup returns null, a factory sample is shown instead and the button is greyed out
 * with no data. The box shows the name coloured by quality, an optional first-kill line, a reward
 * strip and the description. The reward strip comes from the monster's award sid: setGifts clears
 * the container and adds GiftItems through addGrid, laid out left to right.
 */
using System;

using UnityEngine;

public class WindowDragonTrialBox : MonoBehaviour
{
	public UISprite icon;//图片
	public UILabel name;//名称
	public UILabel killName;//第一次被击败名;
	public UILabel describe;//怪物描述
	public Transform gfitContent;//奖励容器
	public NGUI_buttonBase button;//按钮
	public EffectSetting effect;  //特效
	
	public void setData(LongTrials longTrials,int sid){
		LongMonster longMonster = longTrials.getLongMonster(sid);

		// A missing monster still needs a name, icon and award, so a sample is built from the sid
		// for display only; the button's data is set to null, so it carries no monster.
		if (longMonster == null) {
			longMonster	= (LongMonster)LongMonster.factory.newSample(sid);
			icon.spriteName = longMonster.getStyle();
			button.data=null;
			button.GetComponent<UIButton>().isEnabled=false;//单色
			button.GetComponent<UIButton>().disabledColor=new Color32(128,128,128,255);
			button.enabled=false;
		} else {
			icon.spriteName = longMonster.getStyle();
			button.data=longMonster;
			button.GetComponent<UIButton>().isEnabled=true;
			button.enabled=true;
		}

		name.text = ColorKit.setLabelColor (longMonster.getName (), longMonster.getQuality ());

		string fkName = longMonster.getFristBloodName();
		// A null first-kill name hides the label entirely rather than leaving it showing stale
		// text.
		if(fkName!=null){
			killName.text = Translator.trans ("WindowDragonTrialBox_firstkill", fkName);
			killName.gameObject.SetActive(true);
		}else{
			killName.gameObject.SetActive(false);
		}
		
	
		//奖励容器
		int awardSid = longMonster.getAwardSid();
		Award award = (Award)Award.factory.newSample(awardSid);
		setGifts(award);

		describe.text = longMonster.getDescribe();
	}

	/// <summary>
	/// 奖励奖品
	/// </summary>
	/// <param name="award"></param>
	private void setGifts(Award award)
	{
		// Old items are cleared first, otherwise a second setData would stack new rewards onto the
		// previous ones.
		TransformKit.destroyChilds(gfitContent);

		int money = award.getMoney();
		int exp = award.getExp();
		int food = award.getFood();
		int iron = award.getIron();
		int ginger = award.getGinger();
		int leather = award.getLeather();
		int wood = award.getWood();
		int renownexp = award.getRenownExp();
		Prop[] props;

		// index is incremented before each addGrid, so the first shown item gets 1 and sits at x =
		// 0.
		int index = 0;

		if (exp > 0)
		{
			index ++;
			addGrid("icon_exp", "" + exp,index);
		}
		if (renownexp > 0)
		{
			index ++;
			addGrid("icon_renown", "" + renownexp,index);
		}
		if (money > 0)
		{
			index ++;
			addGrid("icon_money", "" + money,index);
		}
		if (food > 0)
		{
			index ++;
			addGrid("icon_food", "" + food,index);
		}
		if (iron > 0)
		{
			index ++;
			addGrid("icon_iron", "" + iron,index);
		}
		if (ginger > 0)
		{
			index ++;
			addGrid("icon_vigor", "" + ginger, index);
		}
		if (leather > 0)
		{
			index ++;
			addGrid("icon_leather", "" + leather, index);
		}
		if (wood > 0)
		{
			index ++;
			addGrid("icon_wood", "" + wood, index);
		}

		props = award.getNormalProps();
		if (props != null)
		{
			for (int i = 0; i < props.Length; i++)
			{
				index ++;
				addGrid(props[i].getStyle(), "" + props[i].getNums(),index);
			}
		}
		// Random props collapse into one item with count "1" however many entries the array holds;
		// any non-null array, even an empty one, adds it.
		props = award.getRandomProps();
		if (props != null)
		{
			index ++;
			addGrid("icon_prop_random", "1",index);
		}
	}
	private void addGrid(String spriteName, String name,int index){
		GameObject gi =ResourceManager.instance.creatGameObject("scenes/windows/gift/GiftItem");
		gi.transform.parent=gfitContent;
		// Items are spaced 110 apart; index 3 lands at x = 220.
		gi.transform.localPosition=new Vector3((index-1)*110,0,-2);
		gi.transform.localScale=new Vector3(1,1,1);
		// The name is the index zero-padded to six digits, so index 3 becomes "000003" and names
		// compare in index order.
		gi.name=index.ToString("D6");
		gi.GetComponent<GiftItem>().setData(spriteName,name);
	}
}
