/// <summary>
/// Sids of the talent effects (ChangeAttributeEffect samples).
/// </summary>
public static class Sid {

	/// <summary>
	/// The values run from 9001 to 9012 without gaps, one per talent. As const fields they are
	/// copied into callers at compile time, so changing a number means rebuilding those callers.
	/// </summary>
	public const int TALENT_ATTACK=9001;
	public const int TALENT_MAGICATTACK=9002;
	public const int TALENT_DEFENCE=9003;
	public const int TALENT_MAGICDEFENCE=9004;
	public const int TALENT_CRIT=9005;
	public const int TALENT_HIT=9006;
	public const int TALENT_MAGICHIT=9007;
	public const int TALENT_DODGE=9008;
	public const int TALENT_LIFE=9009;
	public const int TALENT_RESTORELIFE=9010;
	public const int TALENT_CLEARCOOLTIME=9011;
	public const int TALENT_SKILLEXP=9012;
}
