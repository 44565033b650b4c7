/*
 * Configuration for the Chartboost ad wrapper, loaded under the key "Chartboost". It adds no keys
 * or defaults beyond the base ad wrapper configuration.
 */
namespace Landano.Chartboost.Configurations {
using ChartboostSDK;
using TelraTia.Configurations;
using Landano.Advertisements.Configurations;
using UnityEngine;
using TelraTia.JSONHelpers;


public class ChartboostConfiguration : AdWrapperConfiguration
	{
		const string CONFIG_FILENAME = "Chartboost";

	    protected override string Key 
	    {
	        get { return CONFIG_FILENAME; }
	    }
		
	    class Keys : AdWrapperConfiguration.Keys {
			public Keys() {
			}
		};


		class Defaults : AdWrapperConfiguration.Defaults {
		}
}
}
