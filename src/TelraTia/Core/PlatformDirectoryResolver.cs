/*
 * Turns a Unity RuntimePlatform into the directory name used for that platform, with the editor
 * and player of macOS, and likewise of Windows, sharing one name.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TelraTia.Core
{
  /// <summary>
  /// Maps runtime platforms to platform directory names.
  /// </summary>
  public static class PlatformDirectoryResolver
  {
    // Private inner types

    private static class Platforms
    {
      public const string ANDROID = "Android";
      public const string IOS = "iOS";
      public const string OSX = "OSX";
      public const string TVOS = "tvOS";
      public const string WINDOWS = "Windows";
    }

    // Private fields

    private static readonly Dictionary<RuntimePlatform, string> RUNTIME_PLATFORM_MAP = new Dictionary<RuntimePlatform, string>
    {
      { RuntimePlatform.Android, Platforms.ANDROID },
      { RuntimePlatform.IPhonePlayer, Platforms.IOS },
      { RuntimePlatform.OSXEditor, Platforms.OSX },
      { RuntimePlatform.OSXPlayer, Platforms.OSX },
      { RuntimePlatform.tvOS, Platforms.TVOS },
      { RuntimePlatform.WindowsEditor, Platforms.WINDOWS },
      { RuntimePlatform.WindowsPlayer, Platforms.WINDOWS }
    };

    // Public methods

    public static string GetPlatformName(RuntimePlatform platform)
    {
      // An unmapped platform falls back to its enum name, so RuntimePlatform.WebGLPlayer gives
      // "WebGLPlayer".
      string output = platform.ToString();

      if (RUNTIME_PLATFORM_MAP.ContainsKey(platform))
      {
        output = RUNTIME_PLATFORM_MAP[platform];
      }

      return output;
    }
  }
}
