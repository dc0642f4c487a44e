/// <summary>
/// Raising the union one level; it has only the base task fields.
/// </summary>
public class UnionUpLevelTask : QueueTask
{
	public override TaskTypeEnum getType()
	{
		return TaskTypeEnum.UNION_UPLEVEL_TYPE;
	}
}
