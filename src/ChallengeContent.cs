/*
 * Fills one arena opponent row with the opponent's icon, name and level, rank and fight count.
 * Only rows for other players get a challenge command and the opponent as button data.
 */
using UnityEngine;

public class ChallengeContent : MonoBehaviour {
    public IconGrid icon;
    public UISprite backSprite;
    public UILabel nameLabel;
    public UILabel rankLabel;
    public UILabel fightLabel;
    public UILabel awardLabel;
    private Arenaer _arenaer;

    public NGUI_buttonBase button;
    public void SetData( Arenaer arenaer, bool isSelf, int index )
    {
        _arenaer = arenaer;
        // The player's own row is given no data or command, so its button is not set up to start a
        // challenge.
        if ( !isSelf )
        {
            button.data = arenaer;
            button.cmd = "CMD_AHTLETICS_CHALLENGE_DARE_BUTTON";
        }
       
        icon.spriteName = _arenaer.getSex() == 1 ? "icon_head_male2" : "icon_head_female2";
        nameLabel.text = Translator.trans( "camp_PlayNameLevel", _arenaer.getName(), _arenaer.getLevel().ToString() );
        rankLabel.text = Translator.trans( "WindowRankrank" )+": "+ _arenaer.getRank();
        // The fight count is formatted with thousands separators and wrapped in an NGUI colour
        // tag.
        fightLabel.text = "[7c6048]" + Translator.trans( "message_fight" ) + " " + StringKit.intToThousand( _arenaer.getFightCount() ) + "[-]";
    }
}
