/// <summary>
/// Returns the projectResource value for the current level and the given type.
/// </summary>
public class GodownBuild : Build {
	private int[][] projectResource;
	
	public int  getProjectResource(int type) {
		return projectResource[level][type];
	}
}
