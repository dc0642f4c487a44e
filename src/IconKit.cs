/// <summary>
/// Sprite names of icons.
/// </summary>
public static class IconKit {

	/// <summary>The building icon sprite of a building type (Build.HALL ...).</summary>
	public static string getBuildIconName(int buildType) {
		switch(buildType) {
			case 1: return "icon_build_hall";
			case 2: return "icon_build_brarrack";
			case 3: return "icon_build_stcenter";
			case 4: return "icon_build_storage";
			case 5: return "icon_build_altar";
			case 6: return "icon_build_money";
			case 7: return "icon_build_tavern";
			case 8: return "icon_build_fram";
			case 9: return "icon_build_sawmill";
			case 10: return "icon_build_leatherfactory";
			case 11: return "icon_build_mine";
			case 12: return "icon_build_union1";
			case 13: return "icon_build_powcamp";
			case 15: return "icon_build_magictower";
			default: return "icon_build_hall";
		}
	}
}
