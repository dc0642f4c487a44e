/// <summary>
/// Change types of the battle city and battle end windows, apart from every ButtonCommand value.
/// </summary>
public enum PlayEnum {
	CLOSE=8201,
	NEXT_MISSION=8202,
	SHARE_FRIEND=8203,
	CHAT=8204,
	SELECT_RECORD=8205,
	WINDOW_RANK=8206,
	WINDOW_ROLE_HELP_TIPS=8207,
	WINDOW_BATTLE_CITY_FIGHT=8208,
	WINDOW_BATTLE_CITY_MY_ARMY=8209,
	WINDOW_BATTLE_CITY_ARMY_PARTY=8210,
	WINDOW_BATTLE_CITY_REPLAY=8211
}
