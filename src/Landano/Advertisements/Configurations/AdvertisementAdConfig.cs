/*
 * Defines the warning-view choices and ConditionalRule, a struct parsed from one JSON Hashtable
 * into three string lists; AdvertisementHelperConfiguration builds one rule for each entry of its
 * conditional-locations list.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;

namespace Landano.Advertisements.Configurations
{
	public class AdvertisementAdConfig
	{
		public enum eWarningViewAction
		{
			NONE,
			AGE_GATE,
			MESSAGE_BOX,
			MESSAGE_BOX_AGE_GATE,
			AGE_GATE_MESSAGE_BOX
		}

		[UsedImplicitly]
		public struct ConditionalRule
		{
			[UsedImplicitly] private static class Keys
			{
				public const string LOCATIONS_CHECKED_FOR_CONDITION = "LocationsCheckedForCondition";
				public const string SKIP_DISPLAY_FOR_THESE_LOCATIONS = "SkipDisplayForTheseLocations";
				public const string SERVICES_TO_CHECK = "ServicesToCheck";
			}

			public string[] LocationsCheckedForCondition;
			public string[] SkipDisplayForTheseLocations;
			public string[] ServicesToCheck;

			/// <summary>
			/// Placeholder lists. FromHashtable starts from this value, so any key missing from the
			/// table leaves in the result the placeholder array it shares by reference with Empty.
			/// </summary>
			public static readonly ConditionalRule Empty = new ConditionalRule
			{
				LocationsCheckedForCondition = new[]
				{
					"LocationName1"
				},
				SkipDisplayForTheseLocations = new[]
				{
					"LocationName2"
				},
				ServicesToCheck = new[]
				{
					"DefaultService1",
					"DefaultService2"
				}
			};

			[UsedImplicitly]
			public static ConditionalRule FromHashtable([NotNull] Hashtable table)
			{
				// Copying the struct copies only the array references, but every present key gets
				// a new array, so Empty's own arrays are never written into.
				ConditionalRule returnValue = Empty;

				if (table.Contains(Keys.LOCATIONS_CHECKED_FOR_CONDITION))
				{
					ArrayList locationArray = (ArrayList) table[Keys.LOCATIONS_CHECKED_FOR_CONDITION];
					returnValue.LocationsCheckedForCondition = new string[locationArray.Count];

					for (int i = 0; i < returnValue.LocationsCheckedForCondition.Length; i++)
					{
						returnValue.LocationsCheckedForCondition[i] = (string) locationArray[i];
					}
				}

				if (table.Contains(Keys.SKIP_DISPLAY_FOR_THESE_LOCATIONS))
				{
					ArrayList locationArray = (ArrayList) table[Keys.SKIP_DISPLAY_FOR_THESE_LOCATIONS];
					returnValue.SkipDisplayForTheseLocations = new string[locationArray.Count];

					for (int i = 0; i < returnValue.SkipDisplayForTheseLocations.Length; i++)
					{
						returnValue.SkipDisplayForTheseLocations[i] = (string) locationArray[i];
					}
				}

				if (table.Contains(Keys.SERVICES_TO_CHECK))
				{
					ArrayList serviceArray = (ArrayList) table[Keys.SERVICES_TO_CHECK];
					returnValue.ServicesToCheck = new string[serviceArray.Count];

					for (int i = 0; i < returnValue.ServicesToCheck.Length; i++)
					{
						// Service names are upper-cased, e.g. "alpha" becomes "ALPHA", matching
						// the upper-cased service list that AdvertisementHelperConfiguration
						// loads.
						returnValue.ServicesToCheck[i] = ((string) serviceArray[i]).ToUpper();
					}
				}

				return returnValue;
			}
		}
	}
}
