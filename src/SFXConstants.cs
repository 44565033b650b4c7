/// <summary>
/// Holds sound-effect keys as public string constants, and each value is exactly its own name, so
/// code can name a sound through an identifier the compiler checks instead of a string literal. The
/// class has no methods and no state. Members are kept in ordinal, case-sensitive order of their
/// names, which keeps each family together. Many families come as _START, _LOOP and _END parts,
/// others as numbered _1, _2, _3 variants, and the rest as single keys with no suffix.
/// </summary>
public static class SFXConstants
{
    /// <summary>
    /// Because these are const fields, the compiler copies each string into every place that uses
    /// it, so changing a value here has no effect on another assembly until that assembly is
    /// rebuilt. The two slider keys here differ only in their final Down or Up. Together with the
    /// three Transform keys at the end, they are the only members without the TRBGRH_ prefix.
    /// </summary>
    public const string HelloKitty_Nails_SFX_InGame_SliderDown = "HelloKitty_Nails_SFX_InGame_SliderDown";

    public const string HelloKitty_Nails_SFX_InGame_SliderUp = "HelloKitty_Nails_SFX_InGame_SliderUp";

    /// <summary>
    /// From here on, each key is TRBGRH_ followed by a group tag such as AMB, BD or CR and then the
    /// sound name. Keep new entries in the same ordinal order so that each family stays together.
    /// Ordinal order puts uppercase before lowercase, which is why the HS keys come before the Haz
    /// keys further down.
    /// </summary>
    public const string TRBGRH_AMB_BHLab = "TRBGRH_AMB_BHLab";

    /// <summary>
    /// A three-part family is listed as _END, _LOOP, _START because that is its sort order. The
    /// listing says nothing about the order in which callers play the parts. To add a part, add a
    /// constant with the same stem plus the suffix, and copy the name into the value.
    /// </summary>
    public const string TRBGRH_AMB_MBDig_END = "TRBGRH_AMB_MBDig_END";

    public const string TRBGRH_AMB_MBDig_LOOP = "TRBGRH_AMB_MBDig_LOOP";

    public const string TRBGRH_AMB_MBDig_START = "TRBGRH_AMB_MBDig_START";

    public const string TRBGRH_AMB_VCLadder_END = "TRBGRH_AMB_VCLadder_END";

    public const string TRBGRH_AMB_VCLadder_LOOP = "TRBGRH_AMB_VCLadder_LOOP";

    public const string TRBGRH_AMB_VCLadder_START = "TRBGRH_AMB_VCLadder_START";

    /// <summary>
    /// DigSnow sorts ahead of Dig_ because an uppercase S comes before the underscore in ordinal
    /// order. The two families therefore sit side by side, with the longer stem first.
    /// </summary>
    public const string TRBGRH_BD_DigSnow_END = "TRBGRH_BD_DigSnow_END";

    public const string TRBGRH_BD_DigSnow_LOOP = "TRBGRH_BD_DigSnow_LOOP";

    public const string TRBGRH_BD_DigSnow_START = "TRBGRH_BD_DigSnow_START";

    public const string TRBGRH_BD_Dig_END = "TRBGRH_BD_Dig_END";

    public const string TRBGRH_BD_Dig_LOOP = "TRBGRH_BD_Dig_LOOP";

    public const string TRBGRH_BD_Dig_START = "TRBGRH_BD_Dig_START";

    public const string TRBGRH_BD_Engine_END = "TRBGRH_BD_Engine_END";

    public const string TRBGRH_BD_Engine_LOOP = "TRBGRH_BD_Engine_LOOP";

    public const string TRBGRH_BD_Engine_START = "TRBGRH_BD_Engine_START";

    public const string TRBGRH_BD_MoveWater_END = "TRBGRH_BD_MoveWater_END";

    public const string TRBGRH_BD_MoveWater_LOOP = "TRBGRH_BD_MoveWater_LOOP";

    public const string TRBGRH_BD_MoveWater_START = "TRBGRH_BD_MoveWater_START";

    public const string TRBGRH_BD_WaterFlow_END = "TRBGRH_BD_WaterFlow_END";

    public const string TRBGRH_BD_WaterFlow_LOOP = "TRBGRH_BD_WaterFlow_LOOP";

    public const string TRBGRH_BD_WaterFlow_START = "TRBGRH_BD_WaterFlow_START";

    /// <summary>
    /// Not every stem has all three parts: WaterOnLava is a single key with no suffix, while the
    /// families on either side of it have START, LOOP and END parts.
    /// </summary>
    public const string TRBGRH_BD_WaterOnLava = "TRBGRH_BD_WaterOnLava";

    public const string TRBGRH_BD_WaterOnMorbots_END = "TRBGRH_BD_WaterOnMorbots_END";

    public const string TRBGRH_BD_WaterOnMorbots_LOOP = "TRBGRH_BD_WaterOnMorbots_LOOP";

    public const string TRBGRH_BD_WaterOnMorbots_START = "TRBGRH_BD_WaterOnMorbots_START";

    public const string TRBGRH_BH_FlobsterCaptive = "TRBGRH_BH_FlobsterCaptive";

    /// <summary>
    /// Some stems exist only as a _LOOP key with no _START or _END partner, as FlobsterCrawl does
    /// here. Code that expects three parts for every loop will find no constant for the other two.
    /// </summary>
    public const string TRBGRH_BH_FlobsterCrawl_LOOP = "TRBGRH_BH_FlobsterCrawl_LOOP";

    public const string TRBGRH_BH_FlobsterHook = "TRBGRH_BH_FlobsterHook";

    public const string TRBGRH_BHvc_AMB_LOOP = "TRBGRH_BHvc_AMB_LOOP";

    public const string TRBGRH_BL_ChasePoints = "TRBGRH_BL_ChasePoints";

    public const string TRBGRH_BL_CivDrop = "TRBGRH_BL_CivDrop";

    public const string TRBGRH_BL_CivPickUp = "TRBGRH_BL_CivPickUp";

    public const string TRBGRH_BL_Helicopter_END = "TRBGRH_BL_Helicopter_END";

    public const string TRBGRH_BL_Helicopter_LOOP = "TRBGRH_BL_Helicopter_LOOP";

    public const string TRBGRH_BL_Helicopter_START = "TRBGRH_BL_Helicopter_START";

    public const string TRBGRH_BL_HookDown_END = "TRBGRH_BL_HookDown_END";

    public const string TRBGRH_BL_HookDown_LOOP = "TRBGRH_BL_HookDown_LOOP";

    public const string TRBGRH_BL_HookDown_START = "TRBGRH_BL_HookDown_START";

    public const string TRBGRH_BL_HookUp_END = "TRBGRH_BL_HookUp_END";

    public const string TRBGRH_BL_HookUp_LOOP = "TRBGRH_BL_HookUp_LOOP";

    public const string TRBGRH_BL_HookUp_START = "TRBGRH_BL_HookUp_START";

    /// <summary>
    /// This family has three numbered LOOP keys, _1_LOOP to _3_LOOP, plus one _START and one _END
    /// for the whole stem. The digit comes before the LOOP suffix, so the numbered loops sort ahead
    /// of the other two parts.
    /// </summary>
    public const string TRBGRH_BL_MorbotsElectrified_1_LOOP = "TRBGRH_BL_MorbotsElectrified_1_LOOP";

    public const string TRBGRH_BL_MorbotsElectrified_2_LOOP = "TRBGRH_BL_MorbotsElectrified_2_LOOP";

    public const string TRBGRH_BL_MorbotsElectrified_3_LOOP = "TRBGRH_BL_MorbotsElectrified_3_LOOP";

    public const string TRBGRH_BL_MorbotsElectrified_END = "TRBGRH_BL_MorbotsElectrified_END";

    public const string TRBGRH_BL_MorbotsElectrified_START = "TRBGRH_BL_MorbotsElectrified_START";

    public const string TRBGRH_BL_MorbotsInHole = "TRBGRH_BL_MorbotsInHole";

    public const string TRBGRH_BL_MorbotsMagnetOn = "TRBGRH_BL_MorbotsMagnetOn";

    public const string TRBGRH_BL_StructureBreaks = "TRBGRH_BL_StructureBreaks";

    public const string TRBGRH_BL_WindMove_END = "TRBGRH_BL_WindMove_END";

    public const string TRBGRH_BL_WindMove_LOOP = "TRBGRH_BL_WindMove_LOOP";

    public const string TRBGRH_BL_WindMove_START = "TRBGRH_BL_WindMove_START";

    public const string TRBGRH_BS_BoulderHit = "TRBGRH_BS_BoulderHit";

    public const string TRBGRH_BS_ElectricityMoves_END = "TRBGRH_BS_ElectricityMoves_END";

    public const string TRBGRH_BS_ElectricityMoves_LOOP = "TRBGRH_BS_ElectricityMoves_LOOP";

    public const string TRBGRH_BS_ElectricityMoves_START = "TRBGRH_BS_ElectricityMoves_START";

    public const string TRBGRH_BS_NanobotRepair_END = "TRBGRH_BS_NanobotRepair_END";

    public const string TRBGRH_BS_NanobotRepair_LOOP = "TRBGRH_BS_NanobotRepair_LOOP";

    public const string TRBGRH_BS_NanobotRepair_START = "TRBGRH_BS_NanobotRepair_START";

    public const string TRBGRH_BS_PowerUp = "TRBGRH_BS_PowerUp";

    /// <summary>
    /// Numbered variants without a phase suffix run from _1 to _3 here and in most other sets. The
    /// class holds no count or array of them, so code that picks one has to build the key or list
    /// the constants itself.
    /// </summary>
    public const string TRBGRH_BS_SonarWaves_1 = "TRBGRH_BS_SonarWaves_1";

    public const string TRBGRH_BS_SonarWaves_2 = "TRBGRH_BS_SonarWaves_2";

    public const string TRBGRH_BS_SonarWaves_3 = "TRBGRH_BS_SonarWaves_3";

    public const string TRBGRH_CR_Avalanche_LOOP = "TRBGRH_CR_Avalanche_LOOP";

    public const string TRBGRH_CR_BigCometFliesBy = "TRBGRH_CR_BigCometFliesBy";

    public const string TRBGRH_CR_BladesFlyBy = "TRBGRH_CR_BladesFlyBy";

    public const string TRBGRH_CR_BulletTime_END = "TRBGRH_CR_BulletTime_END";

    public const string TRBGRH_CR_BulletTime_LOOP = "TRBGRH_CR_BulletTime_LOOP";

    public const string TRBGRH_CR_BulletTime_START = "TRBGRH_CR_BulletTime_START";

    public const string TRBGRH_CR_CivilianCarDoor = "TRBGRH_CR_CivilianCarDoor";

    public const string TRBGRH_CR_CivilianIntro = "TRBGRH_CR_CivilianIntro";

    public const string TRBGRH_CR_CivilianIntroSteps_LOOP = "TRBGRH_CR_CivilianIntroSteps_LOOP";

    public const string TRBGRH_CR_CometExplodes = "TRBGRH_CR_CometExplodes";

    public const string TRBGRH_CR_CometFliesBy_END = "TRBGRH_CR_CometFliesBy_END";

    public const string TRBGRH_CR_CometFliesBy_LOOP = "TRBGRH_CR_CometFliesBy_LOOP";

    public const string TRBGRH_CR_CometFliesBy_START = "TRBGRH_CR_CometFliesBy_START";

    public const string TRBGRH_CR_CometFlyByExplode = "TRBGRH_CR_CometFlyByExplode";

    public const string TRBGRH_CR_Damage = "TRBGRH_CR_Damage";

    public const string TRBGRH_CR_Engine_END = "TRBGRH_CR_Engine_END";

    public const string TRBGRH_CR_Engine_LOOP = "TRBGRH_CR_Engine_LOOP";

    public const string TRBGRH_CR_Engine_START = "TRBGRH_CR_Engine_START";

    /// <summary>
    /// LaneChangeSnow and LaneChange are separate sets of three. The Snow set sorts first for the
    /// same uppercase-before-underscore reason as DigSnow.
    /// </summary>
    public const string TRBGRH_CR_LaneChangeSnow_1 = "TRBGRH_CR_LaneChangeSnow_1";

    public const string TRBGRH_CR_LaneChangeSnow_2 = "TRBGRH_CR_LaneChangeSnow_2";

    public const string TRBGRH_CR_LaneChangeSnow_3 = "TRBGRH_CR_LaneChangeSnow_3";

    public const string TRBGRH_CR_LaneChange_1 = "TRBGRH_CR_LaneChange_1";

    public const string TRBGRH_CR_LaneChange_2 = "TRBGRH_CR_LaneChange_2";

    public const string TRBGRH_CR_LaneChange_3 = "TRBGRH_CR_LaneChange_3";

    /// <summary>
    /// These keys spell the stem Morebots, while other keys in the class use Morbots. Each value
    /// matches its own name letter for letter, so a lookup must use the spelling of the constant it
    /// means.
    /// </summary>
    public const string TRBGRH_CR_MorebotsLaser_1 = "TRBGRH_CR_MorebotsLaser_1";

    public const string TRBGRH_CR_MorebotsLaser_2 = "TRBGRH_CR_MorebotsLaser_2";

    public const string TRBGRH_CR_MorebotsLaser_3 = "TRBGRH_CR_MorebotsLaser_3";

    /// <summary>
    /// ObstacleAlert has an _END and a _LOOP key but no _START key, so this family has only two
    /// parts.
    /// </summary>
    public const string TRBGRH_CR_ObstacleAlert_END = "TRBGRH_CR_ObstacleAlert_END";

    public const string TRBGRH_CR_ObstacleAlert_LOOP = "TRBGRH_CR_ObstacleAlert_LOOP";

    public const string TRBGRH_CR_SnowBall = "TRBGRH_CR_SnowBall";

    public const string TRBGRH_CS_CivilianCough_Female_1 = "TRBGRH_CS_CivilianCough_Female_1";

    public const string TRBGRH_CS_CivilianCough_Female_2 = "TRBGRH_CS_CivilianCough_Female_2";

    public const string TRBGRH_CS_CivilianCough_Female_3 = "TRBGRH_CS_CivilianCough_Female_3";

    public const string TRBGRH_CS_CivilianPeek_1 = "TRBGRH_CS_CivilianPeek_1";

    public const string TRBGRH_CS_CivilianPeek_2 = "TRBGRH_CS_CivilianPeek_2";

    public const string TRBGRH_CS_CivilianPeek_3 = "TRBGRH_CS_CivilianPeek_3";

    public const string TRBGRH_CS_IceFalls = "TRBGRH_CS_IceFalls";

    public const string TRBGRH_CS_LogFalls = "TRBGRH_CS_LogFalls";

    public const string TRBGRH_CS_Rumble = "TRBGRH_CS_Rumble";

    public const string TRBGRH_CSel_AMB_LOOP = "TRBGRH_CSel_AMB_LOOP";

    public const string TRBGRH_CSel_CharacterPulse = "TRBGRH_CSel_CharacterPulse";

    /// <summary>
    /// CharacterSelect is the one numbered set that runs to _4 instead of _3.
    /// </summary>
    public const string TRBGRH_CSel_CharacterSelect_1 = "TRBGRH_CSel_CharacterSelect_1";

    public const string TRBGRH_CSel_CharacterSelect_2 = "TRBGRH_CSel_CharacterSelect_2";

    public const string TRBGRH_CSel_CharacterSelect_3 = "TRBGRH_CSel_CharacterSelect_3";

    public const string TRBGRH_CSel_CharacterSelect_4 = "TRBGRH_CSel_CharacterSelect_4";

    public const string TRBGRH_CSel_InPanelDown = "TRBGRH_CSel_InPanelDown";

    public const string TRBGRH_CSel_OutPanelDown = "TRBGRH_CSel_OutPanelDown";

    public const string TRBGRH_CSel_PlayRotates = "TRBGRH_CSel_PlayRotates";

    public const string TRBGRH_DS_ButtonPress = "TRBGRH_DS_ButtonPress";

    public const string TRBGRH_DS_ButtonSmallBig = "TRBGRH_DS_ButtonSmallBig";

    /// <summary>
    /// The HL MaleCivilianCough set and the CS CivilianCough_Female set are separate keys in
    /// different groups, each numbered 1 to 3.
    /// </summary>
    public const string TRBGRH_HL_CivilianPickedUp = "TRBGRH_HL_CivilianPickedUp";

    public const string TRBGRH_HL_LadderDown_END = "TRBGRH_HL_LadderDown_END";

    public const string TRBGRH_HL_LadderDown_LOOP = "TRBGRH_HL_LadderDown_LOOP";

    public const string TRBGRH_HL_LadderDown_START = "TRBGRH_HL_LadderDown_START";

    public const string TRBGRH_HL_LadderUp_END = "TRBGRH_HL_LadderUp_END";

    public const string TRBGRH_HL_LadderUp_LOOP = "TRBGRH_HL_LadderUp_LOOP";

    public const string TRBGRH_HL_LadderUp_START = "TRBGRH_HL_LadderUp_START";

    public const string TRBGRH_HL_MaleCivilianCough_1 = "TRBGRH_HL_MaleCivilianCough_1";

    public const string TRBGRH_HL_MaleCivilianCough_2 = "TRBGRH_HL_MaleCivilianCough_2";

    public const string TRBGRH_HL_MaleCivilianCough_3 = "TRBGRH_HL_MaleCivilianCough_3";

    public const string TRBGRH_HS_Electrocuted_END = "TRBGRH_HS_Electrocuted_END";

    public const string TRBGRH_HS_Electrocuted_LOOP = "TRBGRH_HS_Electrocuted_LOOP";

    public const string TRBGRH_HS_Electrocuted_START = "TRBGRH_HS_Electrocuted_START";

    public const string TRBGRH_HS_FireBurn_END = "TRBGRH_HS_FireBurn_END";

    public const string TRBGRH_HS_FireBurn_LOOP = "TRBGRH_HS_FireBurn_LOOP";

    public const string TRBGRH_HS_FireBurn_START = "TRBGRH_HS_FireBurn_START";

    public const string TRBGRH_HS_FirePutOut_1 = "TRBGRH_HS_FirePutOut_1";

    public const string TRBGRH_HS_FirePutOut_2 = "TRBGRH_HS_FirePutOut_2";

    public const string TRBGRH_HS_FirePutOut_3 = "TRBGRH_HS_FirePutOut_3";

    public const string TRBGRH_HS_FireStarts_1 = "TRBGRH_HS_FireStarts_1";

    public const string TRBGRH_HS_FireStarts_2 = "TRBGRH_HS_FireStarts_2";

    public const string TRBGRH_HS_FireStarts_3 = "TRBGRH_HS_FireStarts_3";

    /// <summary>
    /// FlyIn1, FlyIn2 and FlyIn3 are three separate START, LOOP, END families. They are distinct
    /// from the FlyIn_1 to FlyIn_3 keys below, whose names differ only by the underscore before the
    /// digit and by having no phase suffix.
    /// </summary>
    public const string TRBGRH_HS_FlyIn1_END = "TRBGRH_HS_FlyIn1_END";

    public const string TRBGRH_HS_FlyIn1_LOOP = "TRBGRH_HS_FlyIn1_LOOP";

    public const string TRBGRH_HS_FlyIn1_START = "TRBGRH_HS_FlyIn1_START";

    public const string TRBGRH_HS_FlyIn2_END = "TRBGRH_HS_FlyIn2_END";

    public const string TRBGRH_HS_FlyIn2_LOOP = "TRBGRH_HS_FlyIn2_LOOP";

    public const string TRBGRH_HS_FlyIn2_START = "TRBGRH_HS_FlyIn2_START";

    public const string TRBGRH_HS_FlyIn3_END = "TRBGRH_HS_FlyIn3_END";

    public const string TRBGRH_HS_FlyIn3_LOOP = "TRBGRH_HS_FlyIn3_LOOP";

    public const string TRBGRH_HS_FlyIn3_START = "TRBGRH_HS_FlyIn3_START";

    public const string TRBGRH_HS_FlyIn_1 = "TRBGRH_HS_FlyIn_1";

    public const string TRBGRH_HS_FlyIn_2 = "TRBGRH_HS_FlyIn_2";

    public const string TRBGRH_HS_FlyIn_3 = "TRBGRH_HS_FlyIn_3";

    public const string TRBGRH_HS_HWBackingUp = "TRBGRH_HS_HWBackingUp";

    public const string TRBGRH_HS_Land_1 = "TRBGRH_HS_Land_1";

    public const string TRBGRH_HS_Land_2 = "TRBGRH_HS_Land_2";

    public const string TRBGRH_HS_Land_3 = "TRBGRH_HS_Land_3";

    public const string TRBGRH_HS_Laser_1 = "TRBGRH_HS_Laser_1";

    public const string TRBGRH_HS_Laser_2 = "TRBGRH_HS_Laser_2";

    public const string TRBGRH_HS_Laser_3 = "TRBGRH_HS_Laser_3";

    public const string TRBGRH_HS_MorbotsAMB_LOOP = "TRBGRH_HS_MorbotsAMB_LOOP";

    public const string TRBGRH_HS_OnTarget_END = "TRBGRH_HS_OnTarget_END";

    public const string TRBGRH_HS_OnTarget_LOOP = "TRBGRH_HS_OnTarget_LOOP";

    public const string TRBGRH_HS_OnTarget_START = "TRBGRH_HS_OnTarget_START";

    public const string TRBGRH_HS_Walking_LOOP = "TRBGRH_HS_Walking_LOOP";

    public const string TRBGRH_HS_WaterHose_END = "TRBGRH_HS_WaterHose_END";

    public const string TRBGRH_HS_WaterHose_LOOP = "TRBGRH_HS_WaterHose_LOOP";

    public const string TRBGRH_HS_WaterHose_START = "TRBGRH_HS_WaterHose_START";

    /// <summary>
    /// The Haz keys sort after every HS key because ordinal comparison ranks the uppercase S in HS
    /// ahead of the lowercase a in Haz.
    /// </summary>
    public const string TRBGRH_Haz_AlarmMorbots_LOOP = "TRBGRH_Haz_AlarmMorbots_LOOP";

    public const string TRBGRH_Haz_ButtonAppears = "TRBGRH_Haz_ButtonAppears";

    public const string TRBGRH_Haz_ButtonPulse = "TRBGRH_Haz_ButtonPulse";

    public const string TRBGRH_Haz_ButtonRadar = "TRBGRH_Haz_ButtonRadar";

    public const string TRBGRH_Haz_ButtonRotates = "TRBGRH_Haz_ButtonRotates";

    public const string TRBGRH_Haz_ChannelSwitch = "TRBGRH_Haz_ChannelSwitch";

    public const string TRBGRH_Haz_EvilLaugh = "TRBGRH_Haz_EvilLaugh";

    public const string TRBGRH_Haz_MorbotsFly = "TRBGRH_Haz_MorbotsFly";

    public const string TRBGRH_Haz_PanelsIn = "TRBGRH_Haz_PanelsIn";

    public const string TRBGRH_Haz_PanelsOut = "TRBGRH_Haz_PanelsOut";

    public const string TRBGRH_Haz_SignalTravels = "TRBGRH_Haz_SignalTravels";

    public const string TRBGRH_Haz_WeatherMachine = "TRBGRH_Haz_WeatherMachine";

    /// <summary>
    /// The Loading keys spell Pannels with a double n, unlike the Haz Panels keys above. As
    /// everywhere in this class, the value repeats the name exactly.
    /// </summary>
    public const string TRBGRH_Loading_PannelsIn = "TRBGRH_Loading_PannelsIn";

    public const string TRBGRH_Loading_PannelsOut = "TRBGRH_Loading_PannelsOut";

    /// <summary>
    /// Loading_Ring has a _LOOP key and a _START key but no _END key.
    /// </summary>
    public const string TRBGRH_Loading_Ring_LOOP = "TRBGRH_Loading_Ring_LOOP";

    public const string TRBGRH_Loading_Ring_START = "TRBGRH_Loading_Ring_START";

    public const string TRBGRH_PO_BadgeToConsole = "TRBGRH_PO_BadgeToConsole";

    public const string TRBGRH_PO_ButtonGold = "TRBGRH_PO_ButtonGold";

    public const string TRBGRH_PO_ButtonsInMiddle = "TRBGRH_PO_ButtonsInMiddle";

    public const string TRBGRH_PO_ButtonsOut = "TRBGRH_PO_ButtonsOut";

    public const string TRBGRH_PO_GoldBadge = "TRBGRH_PO_GoldBadge";

    public const string TRBGRH_PO_Reflections = "TRBGRH_PO_Reflections";

    public const string TRBGRH_PO_SmallBigGold = "TRBGRH_PO_SmallBigGold";

    public const string TRBGRH_PO_SocketRotates = "TRBGRH_PO_SocketRotates";

    public const string TRBGRH_Store_PurchaseSuccess = "TRBGRH_Store_PurchaseSuccess";

    public const string TRBGRH_TR_Transform_1 = "TRBGRH_TR_Transform_1";

    public const string TRBGRH_TR_Transform_2 = "TRBGRH_TR_Transform_2";

    public const string TRBGRH_TR_Transform_3 = "TRBGRH_TR_Transform_3";

    public const string TRBGRH_UI_CloseMenu = "TRBGRH_UI_CloseMenu";

    public const string TRBGRH_UI_GenericBackButton = "TRBGRH_UI_GenericBackButton";

    public const string TRBGRH_UI_GenericButton = "TRBGRH_UI_GenericButton";

    public const string TRBGRH_UI_LightUp = "TRBGRH_UI_LightUp";

    public const string TRBGRH_UI_OpenMenu = "TRBGRH_UI_OpenMenu";

    public const string TRBGRH_UI_PlayButton = "TRBGRH_UI_PlayButton";

    public const string TRBGRH_UI_Toggle_Off = "TRBGRH_UI_Toggle_Off";

    public const string TRBGRH_UI_Toggle_On = "TRBGRH_UI_Toggle_On";

    /// <summary>
    /// The last three keys have no TRBGRH_ prefix. They sort after all the prefixed keys because
    /// the lowercase r in Transform ranks above the uppercase R in TRBGRH.
    /// </summary>
    public const string TransformIn = "TransformIn";

    public const string TransformOut = "TransformOut";

    public const string TransformRollOut = "TransformRollOut";
}
