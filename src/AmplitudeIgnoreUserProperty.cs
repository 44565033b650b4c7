/*
 * Holds a shared table of six option names, each mapped to true, which AmplitudeConfiguration uses
 * as the starting point for its tracking options.
 */
using System.Collections.Generic;

public class AmplitudeIgnoreUserProperty
{
    public static Dictionary<string, bool> USER_PROPERTY_IGNORE_LIST
        = new Dictionary<string, bool>()
        {
            {"disableRegion", true},
            {"disableCity", true},
            {"disableLatLng", true},
            {"disableIDFA", true},
            {"disableIPAddress", true},
            {"disableDMA", true}
        };
}
