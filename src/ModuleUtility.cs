/*
 * Compares version strings numerically, segment by segment, splitting on both '.' and '_' and
 * counting a missing segment as "0", so "1.2" equals "1.2.0" and "1.10" is greater than "1.9".
 */
using UnityEngine;


public static class ModuleUtility
{
  /// <summary>
  /// Compares two version strings part by part.
  /// Returns 1 when versionA is greater, -1 when versionB is greater and 0 otherwise.
  /// </summary>
  public static int CompareVersion(string versionA, string versionB)
  {
    int numberA = 0;
    int numberB = 0;
    string[] splitA = versionA.Split(new char[] { '.', '_' });
    string[] splitB = versionB.Split(new char[] { '.', '_' });

    for (int i = 0; i < Mathf.Max(splitA.Length, splitB.Length); i++)
    {
      string partA = splitA.Length > i ? splitA[i] : "0";
      string partB = splitB.Length > i ? splitB[i] : "0";
      bool isParsedA = int.TryParse(partA, out numberA);
      bool isParsedB = int.TryParse(partB, out numberB);

      if (isParsedA && isParsedB)
      {
        if (numberA > numberB)
        {
          return 1;
        }

        if (numberB > numberA)
        {
          return -1;
        }
      }
      else
      {
        // A segment that is not a whole number, such as "b" in "1.b", is logged and counts as
        // equal, and the loop moves on to the next segment.
        Debudge.LogError(string.Format("Error parsing subset of versionA: {0} with subset of versionB: {1}", partA, partB));
      }
    }

    return 0;
  }
}
