/*
 * Asset that holds a project identifier. Both properties return an empty string instead of null,
 * whether the stored value is missing or, for GlobalIdentifier, the asset itself cannot be found
 * in Resources.
 */
using UnityEngine;


public class UniqueProjectIdentifier : ScriptableObject
{
  // Private fields

  [SerializeField]
  private string m_UniqueIdentifier;

  // Properties

  public string Identifier
  {
    get
    {
      if (string.IsNullOrEmpty(this.m_UniqueIdentifier))
      {
        return string.Empty;
      }

      return this.m_UniqueIdentifier;
    }
  }

  public static string GlobalIdentifier
  {
    get
    {
      // An asset of some other type at this path makes the cast throw InvalidCastException.
      UniqueProjectIdentifier identifier = (UniqueProjectIdentifier)Resources.Load("ProjectNaming/UniqueProjectIdentifier");

      if (identifier != null)
      {
        return identifier.Identifier;
      }

      return string.Empty;
    }
  }
}
