/*
 * Scriptable-object settings for the age gate, loaded from the dynamic configuration entry named
 * "AgeGate". Each field starts at its Defaults value, and LoadFromJsonFile overwrites it from the
 * JSON hashtable, using the same default for any missing key. An optional list of per-location
 * overrides maps an uppercased location to a challenge type. GetLocationOverride returns that
 * type, or the default challenge type when the location has no entry.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using TelraTia.AgeGates;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace TelraTia.AgeGates.Configurations
{
	[CreateAssetMenu( fileName = "AgeGateConfiguration", menuName = "ScriptableObjects/BelnoTra/AgeGateConfiguration", order = 0 )]
	public class AgeGateConfiguration : SwrveDynamicConfiguration
	{
		private const string CONFIG_FILENAME = "AgeGate";

		/// <summary>
		/// No initializer is needed: 0 matches Defaults.MINIMUM_AGE.
		/// </summary>
		private int m_MinimumAge;
		
		private int m_MaximumAge = Defaults.MAXIMUM_AGE;

		private bool m_ShowCloseButton = Defaults.SHOW_CLOSE_BUTTON;

		private float m_AgeEnteredDelay = Defaults.AGE_ENTERED_DELAY;

		private bool m_FullScreenCloseButtonEnabled = Defaults.FULL_SCREEN_CLOSE_BUTTON_ENABLED;

		private AgeGate.eChallengeType m_ChallengeType = Defaults.DEFAULT_AGE_GATE_CHALLENGE_TYPE;

		private Dictionary<string, AgeGate.eChallengeType> m_OverridenChallengeLocations = new Dictionary<string, AgeGate.eChallengeType>();

		public int MaximumAge 
		{
			get { return m_MaximumAge; }
			set { m_MaximumAge = value; }
		}

		public int MinimumAge 
		{
			get { return m_MinimumAge; }
			set { m_MinimumAge = value; }
		}

		public bool ShowCloseButton
		{
			get { return m_ShowCloseButton; }
			set { m_ShowCloseButton = value; }
		}

		public float AgeEnteredDelay
		{
			get { return m_AgeEnteredDelay; }
			set { m_AgeEnteredDelay = value; }
		}

		public bool FullScreenCloseButtonEnabled
		{
			get { return m_FullScreenCloseButtonEnabled; }
			set { m_FullScreenCloseButtonEnabled = value; }
		}

		public AgeGate.eChallengeType AgeGateChallengeType
		{
			get { return m_ChallengeType; }
			set { m_ChallengeType = value; }
		}

		protected override string Key { get { return CONFIG_FILENAME; } }

		public AgeGate.eChallengeType GetLocationOverride(string location)
		{
			// The lookup uses the string as given, and keys are stored uppercased, so callers must
			// pass uppercase locations to match.
			if (m_OverridenChallengeLocations.ContainsKey(location))
			{
				return m_OverridenChallengeLocations[location];
			}
			else
			{
				return m_ChallengeType;	
			}
		}

		protected override void LoadFromJsonFile( JSONFile jsonFile )
		{
			// A null file or null hashtable leaves every current value untouched.
			if ( jsonFile != null )
			{
				Hashtable jsonHashtable = jsonFile.Values;

				if ( jsonHashtable != null )
				{
					m_MaximumAge = jsonHashtable.GetValue( Keys.MAXIMUM_AGE, Defaults.MAXIMUM_AGE );
					m_MinimumAge = jsonHashtable.GetValue( Keys.MINIMUM_AGE, Defaults.MINIMUM_AGE );
					m_ShowCloseButton = jsonHashtable.GetValue( Keys.SHOW_CLOSE_BUTTON, Defaults.SHOW_CLOSE_BUTTON );
					m_AgeEnteredDelay = jsonHashtable.GetValue( Keys.AGE_ENTERED_DELAY, Defaults.AGE_ENTERED_DELAY );
					m_FullScreenCloseButtonEnabled = jsonHashtable.GetValue( Keys.FULL_SCREEN_CLOSE_BUTTON_ENABLED, Defaults.FULL_SCREEN_CLOSE_BUTTON_ENABLED );
					// The value, or the enum default when the key is missing, is turned into a
					// string and mapped through AgeGate.GetChallengeType, the same path the
					// override entries use.
					m_ChallengeType = AgeGate.GetChallengeType( jsonHashtable.GetValue( Keys.DEFAULT_AGE_GATE_CHALLENGE_TYPE, 
																					Defaults.DEFAULT_AGE_GATE_CHALLENGE_TYPE ).ToString() );
					// The override table is replaced only when the key holds an ArrayList;
					// otherwise the overrides from a previous load are kept.
					if (jsonHashtable.ContainsKey(Keys.AGE_GATE_OVERRIDES) && jsonHashtable[Keys.AGE_GATE_OVERRIDES] != null &&
					    jsonHashtable[Keys.AGE_GATE_OVERRIDES].GetType() == typeof(ArrayList))
					{
						ArrayList overridesArrayList = (ArrayList)jsonHashtable[Keys.AGE_GATE_OVERRIDES];
						m_OverridenChallengeLocations.Clear();

						for (int i = 0; i < overridesArrayList.Count; ++i)
						{
							Hashtable overridesHashTable = overridesArrayList[i] as Hashtable;

							// Entries missing either field are logged and skipped, and the rest of
							// the list is still read.
							if (!overridesHashTable.Contains(Keys.OVERRIDE_LOCATION))
							{
								Debug.LogWarning("Attempting to override Age Gate without a location");
								continue;
							}

							if (!overridesHashTable.Contains(Keys.OVERRIDE_CHALLENGE_TYPE))
							{
								Debug.LogWarning("Attempting to override Age Gate without an overriden Challenge Type");
								continue;
							}

							string location = overridesHashTable[Keys.OVERRIDE_LOCATION].ToString().ToUpper();
							AgeGate.eChallengeType overridenChallengeType = 
								AgeGate.GetChallengeType(overridesHashTable[Keys.OVERRIDE_CHALLENGE_TYPE].ToString());
							
							// Dictionary.Add throws ArgumentException on a duplicate location,
							// which stops the remaining entries from loading.
							m_OverridenChallengeLocations.Add(location, overridenChallengeType);
						}
					}
				}
			}
		}
		
		private static class Keys
		{
			public const string MAXIMUM_AGE = "MaximumAge";
			public const string MINIMUM_AGE = "MinimumAge";
			public const string SHOW_CLOSE_BUTTON = "ShowCloseButton";
			public const string AGE_ENTERED_DELAY = "AgeEnteredDelay";
			public const string FULL_SCREEN_CLOSE_BUTTON_ENABLED = "FullScreenCloseButtonEnabled"; 
			public const string DEFAULT_AGE_GATE_CHALLENGE_TYPE = "DefaultAgeGateChallengeType";
			public const string AGE_GATE_OVERRIDES = "AgeGateOverrides";
			public const string OVERRIDE_LOCATION = "Location";
			public const string OVERRIDE_CHALLENGE_TYPE = "OverrideChallengeType";
		}

		private class Defaults
		{
			public const int MAXIMUM_AGE = 114;
			public const int MINIMUM_AGE = 0;
			public const bool SHOW_CLOSE_BUTTON = true;
			public const float AGE_ENTERED_DELAY = 0;
			public const bool FULL_SCREEN_CLOSE_BUTTON_ENABLED = true;
			public const AgeGates.AgeGate.eChallengeType DEFAULT_AGE_GATE_CHALLENGE_TYPE = AgeGates.AgeGate.eChallengeType.DEFAULT;		
		}
	}
}
