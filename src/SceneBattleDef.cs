/// <summary>
/// Battle field places of the 12 group slots (0-5 the upper side, 6-11 the lower side, in rows of
/// three) and, at 12, the boss: x, the waiting row and the fighting row.
/// </summary>
public static class SceneBattleDef {

	public static readonly float[] LOCATION_BATTLE_X={-200,0,200,-200,0,200,-200,0,200,-200,0,200,0};
	public static readonly float[] LOCATION_BATTLE_WAITING={600,600,600,450,450,450,-450,-450,-450,-600,-600,-600,450};
	public static readonly float[] LOCATION_BATTLE={300,300,300,150,150,150,-150,-150,-150,-300,-300,-300,150};
}
