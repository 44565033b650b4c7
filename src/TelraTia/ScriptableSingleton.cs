/*
 * Base class that gives a ScriptableObject asset type one shared instance. Instance loads the
 * asset from Resources on first use, at the path taken from T's ResourcePath attribute, and caches
 * it in a static field. OnDestroy clears that cache so the next access loads the asset again, and
 * IsInstanceNull checks the cache without triggering a load.
 */
using System;
using UnityEngine;


namespace TelraTia
{
  /// <summary>
  /// Singleton asset loaded from the resources path given by its <c cref="ResourcePathAttribute">ResourcePath</c> attribute.
  /// </summary>
  public abstract class ScriptableSingleton<T> : ScriptableObject where T : ScriptableObject
  {
    // Private fields

    private const string BASE_RESOURCE_ASSETS_PATH = "Assets/Resources";

    /// <summary>
    /// The class is generic, so each T has its own static field and its own cached asset.
    /// </summary>
    private static T m_Instance;

    // Properties

    public static T Instance
    {
      get
      {
        return ScriptableSingleton<T>.GetInstance();
      }
    }

    public static bool IsInstanceNull
    {
      get
      {
        return ScriptableSingleton<T>.m_Instance == null;
      }
    }

    // Unity

    private void OnDestroy()
    {
      ScriptableSingleton<T>.m_Instance = null;
    }

    // Auxiliary

    private static T GetInstance()
    {
      if (ScriptableSingleton<T>.m_Instance == null)
      {
        string resourcePath = ScriptableSingleton<T>.GetResourcePath();

        // When no asset of type T exists at the path, Load returns null, so Instance returns null
        // and tries again on the next access.
        ScriptableSingleton<T>.m_Instance = Resources.Load<T>(resourcePath);
      }

      return ScriptableSingleton<T>.m_Instance;
    }

    private static string GetResourcePath()
    {
      Type type = typeof(T);
      // Passing true also returns attributes inherited from base classes of T.
      object[] attributes = type.GetCustomAttributes(true);
      string path = null;

      for (int i = 0; i < attributes.Length; i++)
      {
        object attribute = attributes[i];

        if (attribute is ResourcePathAttribute)
        {
          ResourcePathAttribute resourcePathAttribute = attribute as ResourcePathAttribute;

          path = resourcePathAttribute.Path;

          return path;
        }
      }

      return path;
    }
  }
}
