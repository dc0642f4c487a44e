/// <summary>
/// Building window commands as the guide sends them: the ButtonCommand values CMD_BUILD_ESC (52),
/// CMD_BUILD_ADD (54), CMD_BUILD_UPLEVEL (55) and CMD_BUILD_SPEEDUPLEVEL (56); and the guide step
/// that follows the office upgrade.
/// </summary>
public enum GuideDef {
	NEXT_STEP_DEF=52,
	NGUI_BUILD_DEF=54,
	NGUI_BUILD_UPLEVEL_DEF=55,
	NGUI_BUILD_CLEARCOOL_DEF=56,
	NGUI_SCIENCE_LEVELUP_DEF=38
}
