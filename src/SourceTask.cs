/// <summary>
/// Checks resource output again on every call and keeps no flag. Each bit set in sourceType from 2
/// to 32 selects output 1 to 5, whose output times 60 must reach sourceNums. getIsFinish is routed
/// to the same check.
/// </summary>
public class SourceTask : Task
{
	public int sourceType = 0;
	public int sourceNums = 0;
	
	public  override bool isFinish (Player player)
	{
        ManorBases mbs = player.getManorBases();
        // For example, sourceType 6 checks outputs 1 and 2. A sourceType of 0 always returns true.
        if ((sourceType & 2) != 0 && mbs.getOutput(1) * 60 < sourceNums) return false;//金
        if ((sourceType & 4) != 0 && mbs.getOutput(2) * 60 < sourceNums) return false;//木
        if ((sourceType & 8) != 0 && mbs.getOutput(3) * 60 < sourceNums) return false;//石
        if ((sourceType & 16) != 0 && mbs.getOutput(4) * 60 < sourceNums) return false;//铁
        if ((sourceType & 32) != 0 && mbs.getOutput(5) * 60 < sourceNums) return false;//马
        return true;
	}

    public override bool getIsFinish()
    {
        return isFinish(Player.self);
    }
}
