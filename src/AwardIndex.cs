/// <summary>A sign-in reward slot: its 1-based day index and the reward text.</summary>
public class AwardIndex
{
	public int index;
	public string awardDesc;
}
