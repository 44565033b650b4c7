/*
 * Five camera-availability cases, implicitly numbered 0 through 4, with BOTH its own value.
 */
using UnityEngine;

public enum eCameraAvailability
{
	NONE,
	FRONT,
	BACK,
	BOTH,
	UNSPECIFIED_LOCATION
}
