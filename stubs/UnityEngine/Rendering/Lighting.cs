// Stand-in for the Unity engine's GL and LensFlare: settings are kept; nothing is drawn.
namespace UnityEngine
{
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1f;
    }
}
