/// <summary>
/// Four int codes: bit 0 gives true or false, bit 1 marks break.
/// </summary>
public class SelectorKit {

	public const int FALSE = 0;
	public const int TRUE = 1;
	public const int FALSE_BREAK = 2;
	public const int TRUE_BREAK = 3;
}
