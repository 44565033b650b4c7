/*
 * Stores a version as its System.Version text plus a dev flag so Unity can serialize it. Parse
 * turns loose strings with '_' or '-' segments into a System.Version, falls back to 0.0 when that
 * fails, and marks the result as dev when the input ends with "-dev". ToString puts that suffix
 * back, and so does the implicit string conversion, while the explicit conversion to
 * System.Version uses only Value and drops it.
 */
using System;
using System.Text.RegularExpressions;

using UnityEngine;


namespace ObviMex.Metadata
{
  /// <summary>
  /// A serializable version of System.Version.
  /// </summary>
  [Serializable]
  public class SerializableVersion
  {
    // Fields

    private const string DEV_SUFFIX = "-dev";

    /// <summary>
    /// Neither constructor sets this flag; only the IsDev setter does, which Parse uses.
    /// </summary>
    [ReadOnly]
    [SerializeField]
    [Tooltip("Indicates whether or the version is the trunk HEAD (\"dev\").")]
    private bool m_IsDev;

    [SerializeField]
    [Tooltip("The version string.")]
    private string m_Value = string.Empty;

    // Public methods

    public SerializableVersion()
    {
    }

    public SerializableVersion(System.Version version)
    {
      if (version == null) throw new ArgumentNullException();

      // System.Version prints only its defined components, so a version built as 1.2 stores "1.2".
      this.m_Value = version.ToString();
    }

    public string Value
    {
      get
      {
        return this.m_Value;
      }
    }

    public bool IsDev
    {
      get
      {
        return this.m_IsDev;
      }
      set
      {
        this.m_IsDev = value;
      }
    }

    // Conversions

    public static explicit operator SerializableVersion(System.Version input)
    {
      SerializableVersion output = null;

      if (input == null) throw new ArgumentNullException();

      output = new SerializableVersion(input);

      return output;
    }

    public static explicit operator System.Version(SerializableVersion input)
    {
      System.Version output = null;

      if (input == null) throw new ArgumentNullException();
      
      // Value carries no suffix, so a dev version converts to the plain number; an instance from
      // the parameterless constructor has an empty Value, which System.Version rejects.
      output = new System.Version(input.Value);

      return output;
    }

    public static implicit operator string(SerializableVersion input)
    {
      string output = null;

      if (input == null) throw new ArgumentNullException();

      output = input.ToString();

      return output;
    }

    // Object

    public override string ToString()
    {
      string output = this.m_Value;

      if (this.m_IsDev)
      {
        output += SerializableVersion.DEV_SUFFIX;
      }

      return output;
    }

    // Public methods

    public static SerializableVersion Parse(string value)
    {
      SerializableVersion output = null;
      
      if (value == null) throw new ArgumentNullException();

      // With no '_' or '-', the whole string goes straight to TryParseVersion, so "1.2.3" gives
      // 1.2.3 and "abc" gives 0.0.
      string[] split = value.Split(new char[] { '_', '-' });
      string fullValue = split[0];

      if (split.Length > 1)
      {
        // The pattern also matches an empty string, and it admits only digits and dots.
        Regex numberOnlyMatch = new Regex(@"^[\d.]*$");

        // The last segment made only of digits and dots wins. A whole-number segment is used only
        // when no dotted version came before it, and is first formatted with two decimals, so 7
        // becomes "7.00" where the decimal separator is a dot.
        for (int i = 0; i < split.Length; i++)
        {
          string splitAtIndexWithoutDots = split[i];
          int buildNumber;

          if (int.TryParse(splitAtIndexWithoutDots, out buildNumber))
          {
            // Trace for "1.2.3_45": fullValue starts as "1.2.3", which is kept at index 0, and
            // "45" is skipped here because a dotted version was already found, giving 1.2.3.
            if (fullValue.Contains(".") && numberOnlyMatch.IsMatch(fullValue))
            {
              continue;
            }

            // Where the current culture's decimal separator is not a dot, the formatted text fails
            // the digit-and-dot match below and the segment is ignored.
            splitAtIndexWithoutDots = ((float)buildNumber).ToString("F2");
          }

          if (numberOnlyMatch.IsMatch(splitAtIndexWithoutDots))
          {
            fullValue = splitAtIndexWithoutDots;
          }
        }
      }

      // Trace for "app-dev": neither segment is numeric, so fullValue stays "app", parsing falls
      // back to 0.0, and the check below marks it as dev.
      System.Version systemVersion = TryParseVersion(fullValue);

      output = (SerializableVersion)systemVersion;
      // The suffix test uses the original input, not the split segments.
      output.IsDev = value.EndsWith(SerializableVersion.DEV_SUFFIX);

      return output;
    }

    // Auxiliary

    private static System.Version TryParseVersion(string value)
    {
      System.Version version = null;

      try
      {
        version = new System.Version(value);
      }
      catch
      {
        // The parameterless System.Version is 0.0, so Parse never returns null.
        version = new System.Version();
      }

      return version;
    }
  }
}
