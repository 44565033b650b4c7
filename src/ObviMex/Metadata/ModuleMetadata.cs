/*
 * Pairs a module's name with its parsed version in a form Unity can serialize; both values are set
 * only by the constructor and exposed through read-only properties.
 */
using System;

using UnityEngine;


namespace ObviMex.Metadata
{
  /// <summary>
  /// Metadata for a module (unity-plugin).
  /// </summary>
  [Serializable]
  public class ModuleMetadata
  {
    // Fields

    [ReadOnly]
    [SerializeField]
    [Tooltip("The module name.")]
    private string m_Name;

    [ReadOnly]
    [SerializeField]
    [Tooltip("The module version.")]
    private SerializableVersion m_Version;

    // Public methods

    public ModuleMetadata(string name, SerializableVersion version)
    {
      this.m_Name = name;
      // The version object is stored by reference, so a later change to its IsDev flag shows
      // through Version.
      this.m_Version = version;
    }

    // Properties

    public string Name
    {
      get
      {
        return this.m_Name;
      }
    }

    public SerializableVersion Version
    {
      get
      {
        return this.m_Version;
      }
    }
  }
}
