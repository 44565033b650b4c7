/*
 * Shows one sprite animation per boulder state and facing, taken from a table keyed by state and
 * then orientation. Its entries are filled in the inspector. PlayAnim stops and hides the previous
 * sprite before activating and playing the new one. It ignores requests for the pair already
 * tracked and requests for an unassigned slot.
 */
using UnityEngine;

namespace DigMinigame
{
    public class BoulderSpriteAnimController : MonoBehaviour
    {
        /// <summary>
        /// Pre-seeds all eight state and orientation pairs with empty slots, so each one appears in
        /// the inspector ready to be filled.
        /// </summary>
        [SerializeField] protected DictionaryOfStateToDictionaryofOrientatedGameObjects m_Animations = new DictionaryOfStateToDictionaryofOrientatedGameObjects()
    {
        {
          eState.IDLE, new DictionaryOfOrientedGameObjects()
          {
            { eOrientation.EAST, null },
            { eOrientation.SOUTH, null },
            { eOrientation.WEST, null },
            { eOrientation.NORTH, null }
          }
        },
        {
          eState.MOVING, new DictionaryOfOrientedGameObjects()
          {
            { eOrientation.EAST, null },
            { eOrientation.SOUTH, null },
            { eOrientation.WEST, null },
            { eOrientation.NORTH, null }
          }
        }
    };



        private LandanoAnimatedSprite m_CurrentAnimatedSprite;
        private eOrientation m_CurrentOrientation = eOrientation.EAST;
        private eState m_CurrentState;

        public void PlayAnim(eOrientation orientation, eState state)
        {
            // Repeated calls from per-frame code do not restart the running animation.
            if (m_CurrentOrientation == orientation && m_CurrentState == state)
            {
                return;
            }
            // An empty slot leaves the current sprite playing and the tracked pair unchanged, so a
            // later request for the old pair is still skipped.
            if (m_Animations[state][orientation] != null)
            {
                if (m_CurrentAnimatedSprite != null)
                {
                    m_CurrentAnimatedSprite.Stop();
                    m_CurrentAnimatedSprite.gameObject.SetActive(false);
                }
                m_Animations[state][orientation].gameObject.SetActive(true);
                m_Animations[state][orientation].Play(0, false);
                // The state is only recorded after a successful switch, so it always matches the
                // sprite that is actually showing.
                m_CurrentAnimatedSprite = m_Animations[state][orientation];
                m_CurrentOrientation = orientation;
                m_CurrentState = state;
            }
        }
    }
}
