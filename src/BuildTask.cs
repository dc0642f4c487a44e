public class BuildTask: Task{
	
	private int needBuildLevel;
	/**
	 * 1 主城;2 采集;3 生产;4 防御;5 产业;6 屯兵所
	 */
	private int buidleType;
	private int buildSid;

	
	/// <summary>
	/// Once finished the result is kept and the build check is no longer run.
	/// </summary>
	public override bool isFinish(Player player) {
		if(!getIsFinish()){
			setIsFinish(player.getManorBases().getBuildLevelBySid(buidleType,needBuildLevel));
		} 
		return getIsFinish();
	}
	
}
