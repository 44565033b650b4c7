/*
 * Three bottom-edge popup alignments, implicitly numbered 0 to 2, left to right.
 */
using Common.Communication;

using UnityEngine;
using UnityEngine.UI;

public enum eCustomPopupAlignment
{
	BOTTOM_LEFT,
	BOTTOM_CENTER,
	BOTTOM_RIGHT
}
