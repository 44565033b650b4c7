// Stand-in for the Unity engine's UnityEngine.Audio namespace (imported by src; AudioMixer holds nothing).
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
