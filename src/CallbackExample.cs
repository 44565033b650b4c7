/*
 * Reacts to callbacks by playing the attached AudioSource at a volume parsed from text, or by
 * tinting the renderer yellow.
 */
using UnityEngine;

public class CallbackExample : MonoBehaviour
{
    /// <summary>
    /// The volume text is parsed with the current culture, so non-numeric input throws a
    /// FormatException before Play runs.
    /// </summary>
    void PlaySound(string volume)
    {
        Debug.Log("called back");
        //hard linked to "AudioSource"
        GetComponent<AudioSource>().volume = float.Parse(volume);
        GetComponent<AudioSource>().Play();
    }

    void ChangeToYellow()
    {
        GetComponent<Renderer>().material.color = Color.yellow;
    }
}
