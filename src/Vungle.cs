/*
 * Declares two enums; VungleGender sets explicit values, with None at -1 below Male at 0.
 */
using UnityEngine;

public enum VungleAdOrientation
{
	AutoRotate,
	MatchVideo
}
public enum VungleGender
{
	None = -1,
	Male = 0,
	Female = 1
}
