/*
 * A track slice subtype that adds no behavior of its own.
 */
using UnityEngine;

public class IntroTrackSlice : TrackSlice {
}
