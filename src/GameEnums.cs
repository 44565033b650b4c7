using System;
using System.Collections.Generic;

/// <summary>
/// The game's disasters, hazards and bots, and which bot in which form answers each hazard.
/// </summary>
public static class GameEnums
{
    public enum eDisasterType
    {
        NONE,
        VOLCANO,
        WILDFIRE,
        EARTHQUAKE,
        AVALANCHE,
        MORBOTS
    }

    public enum eHazardType
    {
        NONE,
        LADDER,
        SPRAY,
        RACE,
        SEARCH,
        LIFT,
        HOOK,
        DIG,
        SONAR,
        LASER,
        NITRO,
        SMASH,
        DODGE,
        EXPLORATION
    }

    public enum eBotType
    {
        BLADES,
        CHASE,
        BOULDER,
        HEATWAVE,
        BUMBLEBEE,
        ZALVIMEX_PRIME
    }

    public enum eBotForm
    {
        BOT,
        VEHICLE
    }

    public struct sOwner
    {
        public eBotType Type;
        public eBotForm Form;

        public sOwner(eBotType type, eBotForm form)
        {
            Type = type;
            Form = form;
        }
    }

    private static readonly Dictionary<eHazardType, sOwner> HAZARD_OWNERS = new Dictionary<eHazardType, sOwner>()
    {
        { eHazardType.HOOK, new sOwner(eBotType.BLADES, eBotForm.BOT) },
        { eHazardType.LIFT, new sOwner(eBotType.BLADES, eBotForm.VEHICLE) },
        { eHazardType.SEARCH, new sOwner(eBotType.CHASE, eBotForm.BOT) },
        { eHazardType.RACE, new sOwner(eBotType.CHASE, eBotForm.VEHICLE) },
        { eHazardType.SONAR, new sOwner(eBotType.BOULDER, eBotForm.BOT) },
        { eHazardType.DIG, new sOwner(eBotType.BOULDER, eBotForm.VEHICLE) },
        { eHazardType.SPRAY, new sOwner(eBotType.HEATWAVE, eBotForm.BOT) },
        { eHazardType.LADDER, new sOwner(eBotType.HEATWAVE, eBotForm.VEHICLE) },
        { eHazardType.LASER, new sOwner(eBotType.BUMBLEBEE, eBotForm.BOT) },
        { eHazardType.NITRO, new sOwner(eBotType.BUMBLEBEE, eBotForm.VEHICLE) },
        { eHazardType.DODGE, new sOwner(eBotType.ZALVIMEX_PRIME, eBotForm.BOT) },
        { eHazardType.SMASH, new sOwner(eBotType.ZALVIMEX_PRIME, eBotForm.VEHICLE) }
    };

    /// <summary>
    /// Hazards that have no mini-game in a disaster. A bot whose hazard is listed here plays its
    /// other form in that disaster.
    /// </summary>
    private static readonly Dictionary<eDisasterType, HashSet<eHazardType>> HAZARD_EXCEPTIONS = new Dictionary<eDisasterType, HashSet<eHazardType>>()
    {
        { eDisasterType.VOLCANO, new HashSet<eHazardType> { eHazardType.SPRAY, eHazardType.LASER, eHazardType.DODGE } },
        { eDisasterType.WILDFIRE, new HashSet<eHazardType> { eHazardType.SONAR, eHazardType.LASER, eHazardType.DODGE } },
        { eDisasterType.EARTHQUAKE, new HashSet<eHazardType> { eHazardType.DIG, eHazardType.LADDER, eHazardType.LASER, eHazardType.DODGE } },
        { eDisasterType.AVALANCHE, new HashSet<eHazardType> { eHazardType.SPRAY, eHazardType.LASER, eHazardType.DODGE } },
        { eDisasterType.MORBOTS, new HashSet<eHazardType> { eHazardType.HOOK, eHazardType.SEARCH, eHazardType.SONAR, eHazardType.LADDER, eHazardType.NITRO, eHazardType.SMASH } }
    };

    /// <summary>
    /// The bot and form that answer the named hazard; null for a form name, an unknown name or a
    /// hazard no bot answers.
    /// </summary>
    public static sOwner? GetHazardOwner(string hazardName)
    {
        sOwner owner;
        if (!string.IsNullOrEmpty(hazardName) && Enum.IsDefined(typeof(eHazardType), hazardName)
            && HAZARD_OWNERS.TryGetValue((eHazardType)Enum.Parse(typeof(eHazardType), hazardName), out owner))
        {
            return owner;
        }
        return null;
    }

    public static eHazardType GetAssociatedHazard(eBotType botType, eBotForm form)
    {
        foreach (KeyValuePair<eHazardType, sOwner> pair in HAZARD_OWNERS)
        {
            if (pair.Value.Type == botType && pair.Value.Form == form)
            {
                return pair.Key;
            }
        }
        return eHazardType.NONE;
    }

    /// <summary>
    /// NONE when either name is not a bot or a form.
    /// </summary>
    public static eHazardType GetAssociatedHazard(string botName, string formName)
    {
        if (!string.IsNullOrEmpty(botName) && !string.IsNullOrEmpty(formName)
            && Enum.IsDefined(typeof(eBotType), botName) && Enum.IsDefined(typeof(eBotForm), formName))
        {
            return GetAssociatedHazard((eBotType)Enum.Parse(typeof(eBotType), botName), (eBotForm)Enum.Parse(typeof(eBotForm), formName));
        }
        return eHazardType.NONE;
    }

    /// <summary>
    /// True when one form of the bot has no mini-game in the disaster; form is then set to that
    /// form.
    /// </summary>
    public static bool HasFormException(eDisasterType disasterType, eBotType botType, ref eBotForm form)
    {
        HashSet<eHazardType> exceptions = GetHazardExceptions(disasterType);
        foreach (eBotForm botForm in Enum.GetValues(typeof(eBotForm)))
        {
            if (exceptions.Contains(GetAssociatedHazard(botType, botForm)))
            {
                form = botForm;
                return true;
            }
        }
        return false;
    }

    public static HashSet<eHazardType> GetHazardExceptions(eDisasterType disasterType)
    {
        HashSet<eHazardType> exceptions;
        if (HAZARD_EXCEPTIONS.TryGetValue(disasterType, out exceptions))
        {
            return exceptions;
        }
        return new HashSet<eHazardType>();
    }
}
