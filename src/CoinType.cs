/// <summary>
/// Resource columns of a building's up-level consumes (as ManorBases.MONEY ... FOOD).
/// </summary>
public enum CoinType {
	ANY_MONEY=1,
	IRON=2,
	WOOD=3,
	LEATHER=4,
	FOOD=5
}
