/// <summary>
/// Keeps the shared SkillList, which must be assigned before lookup. getSkillbyId returns the first
/// skill whose id string equals the number's decimal text, or null.
/// </summary>
public class skill_manager
{
	//Skill type
	private const int _FIRE = 0;
	
	private const int _LIGHT = 1;
	
	private const int _DARK = 2;
	
	private const int _WIND = 3;
	
	private const int _THUNDER = 4;
	
	private const int _WATER = 5;
	
	public static skill_ctrl SkillList = null;
	
	public static void cleanData()
	{
		SkillList = null;
	}
	public static skill_ctrl getSkillbyId(int id)
	{
		foreach  (skill_ctrl item in SkillList)
		{
			if (item.id==id.ToString()){
				return item;
			}
		}
		return null;
	}
	
}
