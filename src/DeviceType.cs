/*
 * Lists device models as an enum with no explicit values, so each member's integer is its
 * position: Android is 0, iPhone 1, iPhone3G 2.
 */
using UnityEngine;

public enum DeviceType
{
  Android,

  iPhone,
  iPhone3G,
  iPodTouch1Gen,
  iPodTouch2Gen,
  iPhone3GS,
  iPodTouch3Gen,
  iPodTouch4Gen,
  iPad1Gen,
  iPodTouch5Gen,
  iPodTouchUnknown,
  iPhone4, // iPhone4G
  iPhone4S,
  iPad2Gen, // 2 generation of iPad
  iPadMini1Gen,
  iPadMini2Gen,
  iPad3Gen, // 3 generation of iPad
  iPad4Gen, // 4 generation of iPad
  iPadAir1,
  iPadUnknown,
  iPhone5,
  iPhone5s,
  iPhone5c,
  iPhone6,
  iPhone6Plus,
  iPodTouch6Gen,
  iPadMini3Gen,
  iPhoneUnknown,
  AppleTV,
  iPad5Gen,
  iPadAir2,
  iPadMini4Gen,
  iPhone6S,
  iPhone6SPlus,
  iPhone7,
  iPhone8,
  iPhoneSE1Gen,
  iPadPro10Inch1Gen,
  iPhone7Plus,
  iPhone8Plus,
  iPhoneX,
  iPadPro10Inch2Gen,
  iPadPro1Gen,
  iPadPro2Gen,
  iOSUnknown,

  /// <summary>
  /// Other sits last; adding a member anywhere above it shifts the integer value of every later
  /// member.
  /// </summary>
  Other
}
