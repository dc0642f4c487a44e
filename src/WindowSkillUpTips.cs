/*
 * Fills a skill-upgrade tooltip from the assigned ChangeAttributeEffect: its name and level, the
 * player level required, the book cost against the player's stock, and the effect text. Each
 * requirement line is BLUE when met and BULE_DARK when not. update does nothing until skill is
 * set.
 */
using UnityEngine;

public class WindowSkillUpTips : NGUI_windowBase
{
    public UILabel nameLabel;
	public UILabel levelLabel;
    public UILabel playerLevelLabel;
    public UILabel propLabel;
    public UILabel descLabel;

    private ChangeAttributeEffect _skill;

    public WindowSkillUpTips() { }

    public override void update()
    {
        if (_skill == null)
        {
            return;
        }

        base.update();
        Player player = Player.self;

        this.nameLabel.text = this._skill.getName() + ":" + StringKit.toLevel(_skill.getLevel());

        // PLAYER_LEVEL_LIMITS and MAGIC_NUMS are indexed by the current skill level, while
        // MAGIC_SIDS is indexed by the effect slot that getEffectIndex returns.
        int temp = TalentManager.PLAYER_LEVEL_LIMITS[this._skill.getLevel()];
        int playerLevel = player.getLevel();
        string desc = Translator.trans("skill up playerlevel desc", temp.ToString());
		UILabelColor color = temp <= playerLevel ? UILabelColor.BLUE : UILabelColor.BULE_DARK;
        desc = ColorKit.setLabelColor(desc, color);


        playerLevelLabel.text = desc;


        int effIndex = TalentManager.getEffectIndex(this._skill.getSid());
        int cost_prop_sid = TalentManager.MAGIC_SIDS[effIndex];
        int subId = TalentManager.MAGIC_NUMS[this._skill.getLevel()];
        int count = player.getBundle().getPropCount(cost_prop_sid);

        Prop prop = Prop.factory.newSample(cost_prop_sid) as Prop;

        desc = Translator.trans("skill up book desc", prop.getName(), subId.ToString(), count.ToString());
		// Example: a cost of 3 books with 2 held gives BULE_DARK.
		color = subId <= count ? UILabelColor.BLUE : UILabelColor.BULE_DARK;
        desc = ColorKit.setLabelColor(desc, color);

        propLabel.text = desc;

        desc = this._skill.getDesc();
        descLabel.text = Translator.trans(desc, this._skill.getValue().ToString());
    }

    public ChangeAttributeEffect skill
    {
        get{return _skill;}
        set
        {
            // Assigning does not redraw; update must run afterwards.
            _skill = value;          
        }
    }


}
