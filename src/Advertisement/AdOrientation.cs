/*
 * Ad orientation choices; ANY is zero, the enum's default value.
 */
using UnityEngine;

namespace Advertisement
{
	public enum AdOrientation
	{
		ANY = 0,
		PORTRAIT = 1,
		LANDSCAPE = 2};
}
