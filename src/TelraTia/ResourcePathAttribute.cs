using System;

namespace TelraTia
{
  /// <summary>
  /// Resources path of the asset of a <c cref="ScriptableSingleton{T}">ScriptableSingleton</c>.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class ResourcePathAttribute : Attribute
  {
    private string m_Path;

    public ResourcePathAttribute(string path)
    {
      m_Path = path;
    }

    public string Path
    {
      get { return m_Path; }
    }
  }
}
