/// <summary>
/// Holds string constants whose values are exactly their own names, so callers can name a key
/// through a compile-checked member instead of typing a literal. The class is static, with no state
/// or methods. Its members are listed in ordinal order of their names, which is why CHEER_010 sits
/// between CHEER_01 and CHEER_02. Because the members are const, each value is copied into every
/// compiled caller, so changing a value means rebuilding every assembly that uses it. A literal
/// written elsewhere only equals one of these keys when it matches the value character for
/// character.
/// </summary>
public static class VOConstants
{
	public const string ACHIEVEMENT_CIVILIANS_00 = "ACHIEVEMENT_CIVILIANS_00";
	public const string ACHIEVEMENT_CIVILIANS_01 = "ACHIEVEMENT_CIVILIANS_01";
	public const string ACHIEVEMENT_OBSTACLES_00 = "ACHIEVEMENT_OBSTACLES_00";
	public const string ACHIEVEMENT_OBSTACLES_01 = "ACHIEVEMENT_OBSTACLES_01";
	/// <summary>
	/// Numbering in this group starts at 03; the class declares no CALL_BACKUP_01 or
	/// CALL_BACKUP_02.
	/// </summary>
	public const string CALL_BACKUP_03 = "CALL_BACKUP_03";
	public const string CALL_BACKUP_04 = "CALL_BACKUP_04";
	public const string CALL_BACKUP_05 = "CALL_BACKUP_05";
	public const string CALL_BACKUP_06 = "CALL_BACKUP_06";
	public const string CHEER_01 = "CHEER_01";
	/// <summary>
	/// This suffix has three digits, unlike the other CHEER keys, so a match needs the text
	/// CHEER_010; CHEER_10 is not declared here.
	/// </summary>
	public const string CHEER_010 = "CHEER_010";
	public const string CHEER_02 = "CHEER_02";
	public const string CHEER_03 = "CHEER_03";
	public const string CHEER_04 = "CHEER_04";
	public const string CHEER_05 = "CHEER_05";
	public const string CHEER_06 = "CHEER_06";
	public const string CHEER_07 = "CHEER_07";
	public const string CHEER_08 = "CHEER_08";
	public const string CHEER_09 = "CHEER_09";
	/// <summary>
	/// These CHOOSE groups each count from 01 with no gaps: two DISASTER keys, four HAZARD keys and
	/// one XBOTS key.
	/// </summary>
	public const string CHOOSE_DISASTER_01 = "CHOOSE_DISASTER_01";
	public const string CHOOSE_DISASTER_02 = "CHOOSE_DISASTER_02";
	public const string CHOOSE_HAZARD_01 = "CHOOSE_HAZARD_01";
	public const string CHOOSE_HAZARD_02 = "CHOOSE_HAZARD_02";
	public const string CHOOSE_HAZARD_03 = "CHOOSE_HAZARD_03";
	public const string CHOOSE_HAZARD_04 = "CHOOSE_HAZARD_04";
	public const string CHOOSE_XBOTS_01 = "CHOOSE_XBOTS_01";
	public const string CODY_DISASTER_01 = "CODY_DISASTER_01";
	public const string CODY_WELCOME = "CODY_WELCOME";
	public const string CODY_WELCOME_BACK = "CODY_WELCOME_BACK";
	public const string CONGRATS_01 = "CONGRATS_01";
	public const string CONGRATS_02 = "CONGRATS_02";
	public const string CONGRATS_03 = "CONGRATS_03";
	public const string CONGRATS_04 = "CONGRATS_04";
	public const string CONGRATS_05 = "CONGRATS_05";
	public const string CONGRATS_06 = "CONGRATS_06";
	public const string CONGRATS_07 = "CONGRATS_07";
	public const string CONGRATS_08 = "CONGRATS_08";
	public const string CONGRATS_09 = "CONGRATS_09";
	public const string CONGRATS_10 = "CONGRATS_10";
	/// <summary>
	/// The DISASTER_ keys come before the DIS_ keys because 'A' orders below '_' in ordinal
	/// comparison.
	/// </summary>
	public const string DISASTER_PAYOFF_01 = "DISASTER_PAYOFF_01";
	public const string DISASTER_PAYOFF_02 = "DISASTER_PAYOFF_02";
	public const string DIS_AVALANCHE_DETAILS = "DIS_AVALANCHE_DETAILS";
	/// <summary>
	/// Unlike the other disaster name keys, this one ends in _NAMES, so code that matches it needs
	/// that exact plural text.
	/// </summary>
	public const string DIS_AVALANCHE_NAMES = "DIS_AVALANCHE_NAMES";
	public const string DIS_EARTHQUAKE_DETAILS = "DIS_EARTHQUAKE_DETAILS";
	public const string DIS_EARTHQUAKE_NAME = "DIS_EARTHQUAKE_NAME";
	/// <summary>
	/// This is the only disaster with two numbered detail keys; the others each have one DETAILS
	/// key without a number.
	/// </summary>
	public const string DIS_MORBOTS_DETAILS_01 = "DIS_MORBOTS_DETAILS_01";
	public const string DIS_MORBOTS_DETAILS_02 = "DIS_MORBOTS_DETAILS_02";
	public const string DIS_MORBOTS_NAME = "DIS_MORBOTS_NAME";
	public const string DIS_VOLCANO_DETAILS = "DIS_VOLCANO_DETAILS";
	public const string DIS_VOLCANO_NAME = "DIS_VOLCANO_NAME";
	public const string DIS_WILDFIRE_DETAILS = "DIS_WILDFIRE_DETAILS";
	public const string DIS_WILDFIRE_NAME = "DIS_WILDFIRE_NAME";
	/// <summary>
	/// Civilian hint keys come in _F and _M pairs for 01 through 13; number 14 has only the _F key,
	/// and HINT_CIV_14_M is not declared.
	/// </summary>
	public const string HINT_CIV_01_F = "HINT_CIV_01_F";
	public const string HINT_CIV_01_M = "HINT_CIV_01_M";
	public const string HINT_CIV_02_F = "HINT_CIV_02_F";
	public const string HINT_CIV_02_M = "HINT_CIV_02_M";
	public const string HINT_CIV_03_F = "HINT_CIV_03_F";
	public const string HINT_CIV_03_M = "HINT_CIV_03_M";
	public const string HINT_CIV_04_F = "HINT_CIV_04_F";
	public const string HINT_CIV_04_M = "HINT_CIV_04_M";
	public const string HINT_CIV_05_F = "HINT_CIV_05_F";
	public const string HINT_CIV_05_M = "HINT_CIV_05_M";
	public const string HINT_CIV_06_F = "HINT_CIV_06_F";
	public const string HINT_CIV_06_M = "HINT_CIV_06_M";
	public const string HINT_CIV_07_F = "HINT_CIV_07_F";
	public const string HINT_CIV_07_M = "HINT_CIV_07_M";
	public const string HINT_CIV_08_F = "HINT_CIV_08_F";
	public const string HINT_CIV_08_M = "HINT_CIV_08_M";
	public const string HINT_CIV_09_F = "HINT_CIV_09_F";
	public const string HINT_CIV_09_M = "HINT_CIV_09_M";
	public const string HINT_CIV_10_F = "HINT_CIV_10_F";
	public const string HINT_CIV_10_M = "HINT_CIV_10_M";
	public const string HINT_CIV_11_F = "HINT_CIV_11_F";
	public const string HINT_CIV_11_M = "HINT_CIV_11_M";
	public const string HINT_CIV_12_F = "HINT_CIV_12_F";
	public const string HINT_CIV_12_M = "HINT_CIV_12_M";
	public const string HINT_CIV_13_F = "HINT_CIV_13_F";
	public const string HINT_CIV_13_M = "HINT_CIV_13_M";
	public const string HINT_CIV_14_F = "HINT_CIV_14_F";
	public const string HINT_GO_GO = "HINT_GO_GO";
	public const string HINT_INCENTIVE_01 = "HINT_INCENTIVE_01";
	public const string HINT_INCENTIVE_02 = "HINT_INCENTIVE_02";
	public const string HINT_PRESS_PLAY = "HINT_PRESS_PLAY";
	/// <summary>
	/// The value repeats the name's spelling exactly, so a key written with any other spelling will
	/// not equal it.
	/// </summary>
	public const string MAIN_MENU_MORROCO_01 = "MAIN_MENU_MORROCO_01";
	public const string MAIN_MENU_MORROCO_02 = "MAIN_MENU_MORROCO_02";
	/// <summary>
	/// The meter keys run 01 to 03 with no gaps.
	/// </summary>
	public const string METER_PROGRESS_01 = "METER_PROGRESS_01";
	public const string METER_PROGRESS_02 = "METER_PROGRESS_02";
	public const string METER_PROGRESS_03 = "METER_PROGRESS_03";
	/// <summary>
	/// The PAYOFF_MG keys form four groups, BL, BO, CH and HW, each numbered 01 to 03.
	/// </summary>
	public const string PAYOFF_MG_BL_01 = "PAYOFF_MG_BL_01";
	public const string PAYOFF_MG_BL_02 = "PAYOFF_MG_BL_02";
	public const string PAYOFF_MG_BL_03 = "PAYOFF_MG_BL_03";
	public const string PAYOFF_MG_BO_01 = "PAYOFF_MG_BO_01";
	public const string PAYOFF_MG_BO_02 = "PAYOFF_MG_BO_02";
	public const string PAYOFF_MG_BO_03 = "PAYOFF_MG_BO_03";
	public const string PAYOFF_MG_CH_01 = "PAYOFF_MG_CH_01";
	public const string PAYOFF_MG_CH_02 = "PAYOFF_MG_CH_02";
	public const string PAYOFF_MG_CH_03 = "PAYOFF_MG_CH_03";
	public const string PAYOFF_MG_HW_01 = "PAYOFF_MG_HW_01";
	public const string PAYOFF_MG_HW_02 = "PAYOFF_MG_HW_02";
	public const string PAYOFF_MG_HW_03 = "PAYOFF_MG_HW_03";
	public const string SAFETY_TIP = "SAFETY_TIP";
	/// <summary>
	/// These single keys carry no number, so each one stands alone rather than belonging to a
	/// series.
	/// </summary>
	public const string SELECT_BOT_REMOVE = "SELECT_BOT_REMOVE";
	public const string TEAM_COMPLETE = "TEAM_COMPLETE";
	public const string TRANSFORM_SLIDE_ALL = "TRANSFORM_SLIDE_ALL";
	public const string TRANSFORM_SLIDE_DOWN = "TRANSFORM_SLIDE_DOWN";
	public const string TRANSFORM_SLIDE_UP = "TRANSFORM_SLIDE_UP";
	public const string TUTO_BB_VEHICLE_INTRO_VOL = "TUTO_BB_VEHICLE_INTRO_VOL";
	/// <summary>
	/// Only 05 and 06 exist for this series; LIFT keys 01 to 04 are not declared.
	/// </summary>
	public const string TUTO_BL_LIFT_05 = "TUTO_BL_LIFT_05";
	public const string TUTO_BL_LIFT_06 = "TUTO_BL_LIFT_06";
	/// <summary>
	/// The DIG series skips 04 and jumps from 10 to 15, so not every number from 01 to 15 has a
	/// key.
	/// </summary>
	public const string TUTO_BO_DIG_01 = "TUTO_BO_DIG_01";
	public const string TUTO_BO_DIG_02 = "TUTO_BO_DIG_02";
	public const string TUTO_BO_DIG_03 = "TUTO_BO_DIG_03";
	public const string TUTO_BO_DIG_05 = "TUTO_BO_DIG_05";
	public const string TUTO_BO_DIG_06 = "TUTO_BO_DIG_06";
	public const string TUTO_BO_DIG_07 = "TUTO_BO_DIG_07";
	public const string TUTO_BO_DIG_08 = "TUTO_BO_DIG_08";
	public const string TUTO_BO_DIG_09 = "TUTO_BO_DIG_09";
	public const string TUTO_BO_DIG_10 = "TUTO_BO_DIG_10";
	public const string TUTO_BO_DIG_15 = "TUTO_BO_DIG_15";
	/// <summary>
	/// The SONAR numbers run 01 to 04, then 08 to 10, with 05 to 07 not declared.
	/// </summary>
	public const string TUTO_BO_SONAR_01 = "TUTO_BO_SONAR_01";
	public const string TUTO_BO_SONAR_02 = "TUTO_BO_SONAR_02";
	public const string TUTO_BO_SONAR_03 = "TUTO_BO_SONAR_03";
	public const string TUTO_BO_SONAR_04 = "TUTO_BO_SONAR_04";
	public const string TUTO_BO_SONAR_08 = "TUTO_BO_SONAR_08";
	/// <summary>
	/// Number 08 has three keys: the plain one and two suffixed variants, VAR1 and VAR2, each with
	/// its own distinct value.
	/// </summary>
	public const string TUTO_BO_SONAR_08_VAR1 = "TUTO_BO_SONAR_08_VAR1";
	public const string TUTO_BO_SONAR_08_VAR2 = "TUTO_BO_SONAR_08_VAR2";
	public const string TUTO_BO_SONAR_09 = "TUTO_BO_SONAR_09";
	public const string TUTO_BO_SONAR_10 = "TUTO_BO_SONAR_10";
	public const string TUTO_BO_SONAR_CHEER = "TUTO_BO_SONAR_CHEER";
	/// <summary>
	/// The three INTRO keys differ only by their final tag, AVAL, QUAKE and VOLC, so a caller must
	/// pick the exact tag.
	/// </summary>
	public const string TUTO_BO_SONAR_INTRO_AVAL = "TUTO_BO_SONAR_INTRO_AVAL";
	public const string TUTO_BO_SONAR_INTRO_QUAKE = "TUTO_BO_SONAR_INTRO_QUAKE";
	public const string TUTO_BO_SONAR_INTRO_VOLC = "TUTO_BO_SONAR_INTRO_VOLC";
	/// <summary>
	/// The RACE series is a complete run from 01 to 09.
	/// </summary>
	public const string TUTO_CH_RACE_01 = "TUTO_CH_RACE_01";
	public const string TUTO_CH_RACE_02 = "TUTO_CH_RACE_02";
	public const string TUTO_CH_RACE_03 = "TUTO_CH_RACE_03";
	public const string TUTO_CH_RACE_04 = "TUTO_CH_RACE_04";
	public const string TUTO_CH_RACE_05 = "TUTO_CH_RACE_05";
	public const string TUTO_CH_RACE_06 = "TUTO_CH_RACE_06";
	public const string TUTO_CH_RACE_07 = "TUTO_CH_RACE_07";
	public const string TUTO_CH_RACE_08 = "TUTO_CH_RACE_08";
	public const string TUTO_CH_RACE_09 = "TUTO_CH_RACE_09";
	/// <summary>
	/// The SEARCH series has 01 and 02, then 08 to 10, with 03 to 07 not declared.
	/// </summary>
	public const string TUTO_CH_SEARCH_01 = "TUTO_CH_SEARCH_01";
	public const string TUTO_CH_SEARCH_02 = "TUTO_CH_SEARCH_02";
	public const string TUTO_CH_SEARCH_08 = "TUTO_CH_SEARCH_08";
	public const string TUTO_CH_SEARCH_09 = "TUTO_CH_SEARCH_09";
	public const string TUTO_CH_SEARCH_10 = "TUTO_CH_SEARCH_10";
	public const string TUTO_GENERIC_HIT = "TUTO_GENERIC_HIT";
	public const string TUTO_HW_INTRO_AVAL = "TUTO_HW_INTRO_AVAL";
	public const string TUTO_HW_INTRO_WILD = "TUTO_HW_INTRO_WILD";
	/// <summary>
	/// The LADDER series runs 01 to 04 with no gaps.
	/// </summary>
	public const string TUTO_HW_LADDER_01 = "TUTO_HW_LADDER_01";
	public const string TUTO_HW_LADDER_02 = "TUTO_HW_LADDER_02";
	public const string TUTO_HW_LADDER_03 = "TUTO_HW_LADDER_03";
	public const string TUTO_HW_LADDER_04 = "TUTO_HW_LADDER_04";
	/// <summary>
	/// The SPRAY series is a complete run from 01 to 11; its two INTRO keys follow because letters
	/// order after digits.
	/// </summary>
	public const string TUTO_HW_SPRAY_01 = "TUTO_HW_SPRAY_01";
	public const string TUTO_HW_SPRAY_02 = "TUTO_HW_SPRAY_02";
	public const string TUTO_HW_SPRAY_03 = "TUTO_HW_SPRAY_03";
	public const string TUTO_HW_SPRAY_04 = "TUTO_HW_SPRAY_04";
	public const string TUTO_HW_SPRAY_05 = "TUTO_HW_SPRAY_05";
	public const string TUTO_HW_SPRAY_06 = "TUTO_HW_SPRAY_06";
	public const string TUTO_HW_SPRAY_07 = "TUTO_HW_SPRAY_07";
	public const string TUTO_HW_SPRAY_08 = "TUTO_HW_SPRAY_08";
	public const string TUTO_HW_SPRAY_09 = "TUTO_HW_SPRAY_09";
	public const string TUTO_HW_SPRAY_10 = "TUTO_HW_SPRAY_10";
	public const string TUTO_HW_SPRAY_11 = "TUTO_HW_SPRAY_11";
	public const string TUTO_HW_SPRAY_INTRO_QUAKE = "TUTO_HW_SPRAY_INTRO_QUAKE";
	public const string TUTO_HW_SPRAY_INTRO_WILD = "TUTO_HW_SPRAY_INTRO_WILD";
	/// <summary>
	/// This is the last key, and the only one starting with UNLOCK.
	/// </summary>
	public const string UNLOCK_ALL_PACK = "UNLOCK_ALL_PACK";
}
