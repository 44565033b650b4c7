/*
 * Switches a LandanoSprite to one of three named sprites, chosen by the completion type passed in:
 * the in-progress sprite, the completed sprite, or the no-disaster sprite for any other value.
 */
using UnityEngine;

/// <summary>
/// Sprite of a hazard map element that shows one sprite per completion state of the disaster.
/// </summary>
public class HazardSprite : MonoBehaviour
{
    [SerializeField]
    protected LandanoSprite m_Sprite;

    [SerializeField]
    protected string m_NoDisasterSpriteName;

    [SerializeField]
    protected string m_InProgressSpriteName;

    [SerializeField]
    protected string m_CompletedSpriteName;

    public void UpdateSprite(HazardMapGFXController.eCompletionType completionType)
    {
        // When no sprite is assigned in the inspector, the first call takes the LandanoSprite on
        // this object.
        if (m_Sprite == null)
        {
            m_Sprite = GetComponent<LandanoSprite>();
        }

        switch (completionType)
        {
            case HazardMapGFXController.eCompletionType.IN_PROGRESS:
                m_Sprite.SwitchSprite(m_InProgressSpriteName);
                break;

            case HazardMapGFXController.eCompletionType.COMPLETED:
                m_Sprite.SwitchSprite(m_CompletedSpriteName);
                break;

            // Every value other than the two cases above shows m_NoDisasterSpriteName.
            default:
                m_Sprite.SwitchSprite(m_NoDisasterSpriteName);
                break;
        }
    }
}
