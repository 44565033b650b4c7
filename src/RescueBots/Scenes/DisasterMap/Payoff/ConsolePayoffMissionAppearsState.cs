/*
 * Opens the payoff by showing the mission icon. The icon sprite is chosen on Awake from the
 * current mission. OnBegin starts the bounce, a delayed shine and the appear sound, and the state
 * finishes when the shine calls back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.Scenes.DisasterMap.Payoff
{
    public class ConsolePayoffMissionAppearsState : ConsolePayoffState
    {
        [SerializeField]
        private BouncyScale m_BouncyScale;

        [SerializeField]
        private float m_ShineDelay;

        [SerializeField]
        private Shine m_Shine;

        [SerializeField]
        private LandanoSprite m_IconSprite;

        [Header("SFX")]
        [SerializeField]
        private AudioClip m_IconAppearSFX;

        /// <summary>
        /// Sprite names per disaster type; the boss entry is used for every boss fight.
        /// </summary>
        private static readonly Dictionary<GameEnums.eDisasterType, string> ICON_SPRITE_NAMES;
        static ConsolePayoffMissionAppearsState()
        {
            Dictionary<GameEnums.eDisasterType, string> builder = new Dictionary<GameEnums.eDisasterType, string>();
            builder.Add(GameEnums.eDisasterType.AVALANCHE,  "ChallengeIcons_Snow_UP"       );
            builder.Add(GameEnums.eDisasterType.EARTHQUAKE, "ChallengeIcons_Earthquake_UP" );
            builder.Add(GameEnums.eDisasterType.VOLCANO,    "ChallengeIcons_Volcano_UP"    );
            builder.Add(GameEnums.eDisasterType.WILDFIRE,   "ChallengeIcons_Fire_UP"       );
            builder.Add(GameEnums.eDisasterType.MORBOTS,    "BossChallengeIcon_UP"         );

            ICON_SPRITE_NAMES = builder;
        }

        /// <summary>
        /// The icon is chosen when this object first wakes, not at OnBegin.
        /// </summary>
        private void Awake()
        {
            SetIcon();
            m_BouncyScale.Initialize(true);
        }

        public override void OnBegin()
        {
            base.OnBegin();

            m_BouncyScale.StartBounce();
            m_Shine.StartShine(m_ShineDelay, OnShineDone);

            AudioManager.Instance.PlaySFX(m_IconAppearSFX);
        }

        private void OnShineDone()
        {
            // The state ends only when the shine reports done, not when the bounce ends.
            m_IsDone = true;
        }

        private void SetIcon()
        {
            // Boss fights always show the boss icon, and a disaster type missing from the map
            // leaves the sprite as authored.
            if (MissionManager.Instance.CurrentMission.IsBossFight)
            {
                m_IconSprite.SwitchSprite(ICON_SPRITE_NAMES[GameEnums.eDisasterType.MORBOTS]);
            }
            else if (ICON_SPRITE_NAMES.ContainsKey(MissionManager.Instance.LastCompletedDisaster))
            {
                m_IconSprite.SwitchSprite(ICON_SPRITE_NAMES[MissionManager.Instance.LastCompletedDisaster]);
            }
        }
    }
}
