/*
 * Holds static lookup tables that describe how a human figure is built from named parts, plus a
 * helper that picks an outfit set at random. A caller first gets a set name for a theme from
 * GetRandomSetForTheme. It then uses that theme and set name as the two keys into
 * TORSO_TRANSLATOR, HIPS_TRANSLATOR, UPPERLEG_TRANSLATOR, LOWLEG_TRANSLATOR or FEET_TRANSLATOR to
 * get the part names for that body region. HAIR_UNDERLAY_TRANSLATOR maps, per theme, one hair part
 * name to a second hair part name. The tables are built once at type initialization and shared by
 * every user.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DisasterDash
{
	/// <summary>
	/// Derives from MonoBehaviour but declares only constant and static members, so its tables are
	/// read through the type name and need no instance.
	/// </summary>
	public class BuilderConstants : MonoBehaviour 
	{
		/// <summary>
		/// Set names are the inner keys of every region table below. Each male set name is a key in
		/// every male table, and each female name in every female table, so a name from
		/// GetRandomSetForTheme resolves in any region table of the same theme.
		/// </summary>
		protected const string MALE_SET_1 = "Male_Relax";
		protected const string MALE_SET_2 = "Male_Urban";
		protected const string FEMALE_SET_1 = "Female_Relax";
		protected const string FEMALE_SET_2 = "Female_Urban";

		/// <summary>
		/// Maps a hair part name to its paired underlay part name; a hair name not listed has no
		/// entry and a direct index lookup on it throws.
		/// </summary>
		protected static readonly Dictionary<string, string> MALE_HAIR_UNDERLAY_DICTIONARY = new Dictionary<string, string>()
		{
			{"Male_Hair07_Gray","Male_Hair07UL_Gray"},
			{"Male_Hair05OL_Gray","Male_Hair05UL_Gray"},
		};
		
		protected static readonly Dictionary<string, string> FEMALE_HAIR_UNDERLAY_DICTIONARY = new Dictionary<string, string>()
		{
			{"Fem_Hair03OL_Gray","Fem_Hair03UL_Gray"},
			{"Fem_Hair05OL_Gray","Fem_Hair05UL_Gray"},
		};
		
		/// <summary>
		/// Static readonly fields initialize in declaration order, so each translator must stay
		/// below the dictionaries it references; placed above them, it would store null for both
		/// themes.
		/// </summary>
		public static readonly Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, string>> HAIR_UNDERLAY_TRANSLATOR = new Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, string>>()
		{
			{HumanBuilder.eThemeKeys.Male, MALE_HAIR_UNDERLAY_DICTIONARY},
			{HumanBuilder.eThemeKeys.Female, FEMALE_HAIR_UNDERLAY_DICTIONARY},
		};

		/// <summary>
		/// Lists the set names GetRandomSetForTheme can return per theme. A set added here must
		/// also be added as a key to every region table of that theme, or the region lookup throws
		/// KeyNotFoundException.
		/// </summary>
		protected static readonly Dictionary<HumanBuilder.eThemeKeys, List<string>> ALL_RANDOM_SETS = new Dictionary<HumanBuilder.eThemeKeys, List<string>>()
		{
			{HumanBuilder.eThemeKeys.Male, new List<string>(){MALE_SET_1, MALE_SET_2}},
			{HumanBuilder.eThemeKeys.Female, new List<string>(){FEMALE_SET_1, FEMALE_SET_2}},
		};

		/// <summary>
		/// Each list names the upper-body parts for one set; the two male sets share neck, hand and
		/// lower-arm parts, differ in torso and arm overlay, and the second adds a tie.
		/// </summary>
		protected static readonly Dictionary<string, List<string>> MALE_TORSO_SET = new Dictionary<string, List<string>>()
		{
			{MALE_SET_1, new List<string>(){"Male_Torso01_Gray", "Male_RArmOL02_Gray", "Male_LArmOL02_Gray", "Male_Neck", "Male_RightHand", "Male_LeftHand", "Male_RightLowArm", "Male_LeftLowArm"}},
			{MALE_SET_2, new List<string>(){"Male_Torso02_Gray", "Male_RArmOL01_Gray", "Male_LArmOL01_Gray", "Male_Neck", "Male_Tie_Gray", "Male_RightHand", "Male_LeftHand", "Male_RightLowArm", "Male_LeftLowArm"}},
		};

		protected static readonly Dictionary<string, List<string>> FEMALE_TORSO_SET = new Dictionary<string, List<string>>()
		{
			{FEMALE_SET_1, new List<string>(){"Fem_Torso02_Gray", "Fem_NeckUL01", "Fem_RightLowArm01", "Fem_LeftLowArm01", "Fem_Neck", "Fem_Belt", "Fem_Hand", "Fem_LeftHand", "Fem_LeftLowArm01", "Fem_RightLowArm01"}},
			{FEMALE_SET_2, new List<string>(){"Fem_Torso02_Gray", "Fem_NeckUL01", "Fem_RightArm02_Gray", "Fem_LeftArm02_Gray", "Fem_Neck", "Fem_Belt", "Fem_Collar", "Fem_Torso_OL", "Fem_Hand", "Fem_LeftHand", "Fem_LeftLowArm01", "Fem_RightLowArm01"}},
		};

		public static readonly Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>> TORSO_TRANSLATOR = new Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>>()
		{
			{HumanBuilder.eThemeKeys.Male, MALE_TORSO_SET},
			{HumanBuilder.eThemeKeys.Female, FEMALE_TORSO_SET},
		};

		protected static readonly Dictionary<string, List<string>> MALE_HIPS_SET = new Dictionary<string, List<string>>()
		{
			{MALE_SET_1, new List<string>(){"RightLeg", "LeftLeg", "Male_Hips"}},
			{MALE_SET_2, new List<string>(){"RightLeg", "LeftLeg", "Male_Hips"}},
		};

		/// <summary>
		/// Both male sets list the same three hip parts, while the first female set adds two skirt
		/// parts to its shared leg and hip names.
		/// </summary>
		protected static readonly Dictionary<string, List<string>> FEMALE_HIPS_SET = new Dictionary<string, List<string>>()
		{
			{FEMALE_SET_1, new List<string>(){"RightLeg", "LeftLeg", "Fem_Hips", "Fem_Skirt", "Fem_Skirt_Run"}},
			{FEMALE_SET_2, new List<string>(){"RightLeg", "LeftLeg", "Fem_Hips"}},
		};

		public static readonly Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>> HIPS_TRANSLATOR = new Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>>()
		{
			{HumanBuilder.eThemeKeys.Male, MALE_HIPS_SET},
			{HumanBuilder.eThemeKeys.Female, FEMALE_HIPS_SET},
		};

		/// <summary>
		/// Each list pairs the shared right and left lower-leg names with a set-specific leg part
		/// for each side.
		/// </summary>
		protected static readonly Dictionary<string, List<string>> MALE_UPPERLEG_SET = new Dictionary<string, List<string>>()
		{
			{MALE_SET_1, new List<string>(){"RightLowLeg", "Male_RightLeg02", "LeftLowLeg", "Male_LeftLeg02"}},
			{MALE_SET_2, new List<string>(){"RightLowLeg", "Male_RightLeg", "LeftLowLeg", "Male_LeftLeg"}}
		};
		
		protected static readonly Dictionary<string, List<string>> FEMALE_UPPERLEG_SET = new Dictionary<string, List<string>>()
		{
			{FEMALE_SET_1 , new List<string>(){"RightLowLeg", "Fem_RightLeg02", "LeftLowLeg", "Fem_LeftLeg02"}},
			{FEMALE_SET_2, new List<string>(){"RightLowLeg", "Fem_RightLeg", "LeftLowLeg", "Fem_LeftLeg"}}
		};

		public static readonly Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>> UPPERLEG_TRANSLATOR = new Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>>()
		{
			{HumanBuilder.eThemeKeys.Male, MALE_UPPERLEG_SET},
			{HumanBuilder.eThemeKeys.Female, FEMALE_UPPERLEG_SET},
		};
		
		protected static readonly Dictionary<string, List<string>> MALE_LOWLEG_SET = new Dictionary<string, List<string>>()
		{
			{MALE_SET_1, new List<string>(){"RightFoot", "LeftFoot", "Male_RightLowLeg02", "Male_LeftLowLeg02"}},
			{MALE_SET_2, new List<string>(){"RightFoot", "LeftFoot", "Male_RightLowLeg", "Male_LeftLowLeg"}},
		};
		
		protected static readonly Dictionary<string, List<string>> FEMALE_LOWLEG_SET = new Dictionary<string, List<string>>()
		{
			{FEMALE_SET_1, new List<string>(){"RightFoot", "LeftFoot", "Fem_RightLowLeg02", "Fem_LeftLowLeg02"}},
			{FEMALE_SET_2, new List<string>(){"RightFoot", "LeftFoot", "Fem_RightLowLeg", "Fem_LeftLowLeg"}},
		};

		public static readonly Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>> LOWLEG_TRANSLATOR = new Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>>()
		{
			{HumanBuilder.eThemeKeys.Male, MALE_LOWLEG_SET},
			{HumanBuilder.eThemeKeys.Female, FEMALE_LOWLEG_SET},
		};

		/// <summary>
		/// Each set lists four foot parts: a right and left pair from each of two numbered
		/// variants.
		/// </summary>
		protected static readonly Dictionary<string, List<string>> MALE_FEET_SET = new Dictionary<string, List<string>>()
		{
			{MALE_SET_1, new List<string>(){"Male_RightFoot02", "Male_LeftFoot02", "Male_RightFoot04", "Male_LeftFoot04"}},
			{MALE_SET_2, new List<string>(){"Male_RightFoot", "Male_LeftFoot", "Male_RightFoot03", "Male_LeftFoot03"}},
		};
		
		protected static readonly Dictionary<string, List<string>> FEMALE_FEET_SET = new Dictionary<string, List<string>>()
		{
			{FEMALE_SET_1, new List<string>(){"Fem_RightFoot02", "Fem_LeftFoot02", "Fem_RightFoot04", "Fem_LeftFoot04"}},
			{FEMALE_SET_2, new List<string>(){"Fem_RightFoot", "Fem_LeftFoot", "Fem_RightFoot03", "Fem_LeftFoot03"}},
		};

		public static readonly Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>> FEET_TRANSLATOR = new Dictionary<HumanBuilder.eThemeKeys, Dictionary<string, List<string>>>()
		{
			{HumanBuilder.eThemeKeys.Male, MALE_FEET_SET},
			{HumanBuilder.eThemeKeys.Female, FEMALE_FEET_SET},
		};

		/// <summary>
		/// Picks one set name for the theme with equal odds. Integer Random.Range excludes its
		/// upper bound, so with two sets it yields 0 or 1, and 1 for Male gives Male_Urban. A theme
		/// absent from ALL_RANDOM_SETS throws KeyNotFoundException, and an empty list would make
		/// the index lookup throw.
		/// </summary>
		public static string GetRandomSetForTheme(HumanBuilder.eThemeKeys key)
		{
			int _randomNumber = UnityEngine.Random.Range(0, ALL_RANDOM_SETS[key].Count);
			return ALL_RANDOM_SETS[key][_randomNumber];
		}

	}
}
