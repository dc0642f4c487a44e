/// <summary>
/// Finishes once the manor passes the level check for the sampled build's type at needBuildLevel; a
/// true result is not rechecked.
/// </summary>
public class BuildTask: Task{
	
	private int needBuildLevel;
	/**
	 * 1 主城;2 采集;3 生产;4 防御;5 产业;6 屯兵所
	 */
	private int buidleType;
	private int buildSid;

	
	public override bool isFinish(Player player) {
		if(!getIsFinish()){
			Build build = Build.factory.getSample(buildSid) as Build;
			setIsFinish(player.getManorBases().getBuildLevelBySid(build.getType(),needBuildLevel));
		} 
		return getIsFinish();
	}
	
}
