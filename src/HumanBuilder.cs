/*
 * Each translator maps a theme to its named clothing sets and each set to child object names. Init
 * picks one of the two themes at random, asks BuilderConstants for a set, and gathers that set's
 * names from all five translators. It then enables only the matching children. Children whose
 * names appear in no translator are never touched, because IsPart scans every theme and set of
 * every translator.
 */
using System.Collections.Generic;
using DisasterDash;
using UnityEngine;

/// <summary>
/// Dresses a human: Init picks a theme and one of its clothing sets and shows the body parts of
/// that set (children named as in BuilderConstants). PreInit hides every part once, on the human
/// that is cloned.
/// </summary>
public class HumanBuilder : MonoBehaviour
{
    public enum eThemeKeys
    {
        Female,
        Male
    }

    protected static readonly Dictionary<eThemeKeys, Dictionary<string, List<string>>>[] PART_TRANSLATORS =
    {
        BuilderConstants.TORSO_TRANSLATOR,
        BuilderConstants.HIPS_TRANSLATOR,
        BuilderConstants.UPPERLEG_TRANSLATOR,
        BuilderConstants.LOWLEG_TRANSLATOR,
        BuilderConstants.FEET_TRANSLATOR
    };

    protected eThemeKeys m_Theme;

    public eThemeKeys Theme { get { return m_Theme; } }

    public void PreInit()
    {
        foreach (Transform part in GetComponentsInChildren<Transform>(true))
        {
            if (IsPart(part.name))
            {
                part.gameObject.SetActive(false);
            }
        }
    }

    public void Init()
    {
        // Random.Range with int arguments excludes the maximum, so this gives only 0 or 1. A third
        // enum member would never be picked unless the 2 changes.
        m_Theme = (eThemeKeys)Random.Range(0, 2);
        string set = BuilderConstants.GetRandomSetForTheme(m_Theme);

        List<string> partNames = new List<string>();
        foreach (Dictionary<eThemeKeys, Dictionary<string, List<string>>> translator in PART_TRANSLATORS)
        {
            // The indexers throw KeyNotFoundException if a translator lacks this theme or the
            // chosen set.
            partNames.AddRange(translator[m_Theme][set]);
        }

        // Passing true includes inactive children, which is needed because PreInit has already
        // deactivated them.
        foreach (Transform part in GetComponentsInChildren<Transform>(true))
        {
            if (IsPart(part.name))
            {
                part.gameObject.SetActive(partNames.Contains(part.name));
            }
        }
    }

    protected static bool IsPart(string name)
    {
        foreach (Dictionary<eThemeKeys, Dictionary<string, List<string>>> translator in PART_TRANSLATORS)
        {
            foreach (Dictionary<string, List<string>> sets in translator.Values)
            {
                foreach (List<string> parts in sets.Values)
                {
                    if (parts.Contains(name))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
