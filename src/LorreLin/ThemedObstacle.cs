/*
 * Gives an obstacle a random sprite from its current theme's range each time it spawns, and lets
 * listed sprite indices keep the obstacle active after a collision.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace LorreLin
{
    public class ThemedObstacle : Obstacle
    {
        [SerializeField]
        private LandanoSprite m_Sprite;

        [SerializeField]
        List<int> m_DoNotDeactivateSprites = new List<int>();

        private int m_CurrentSprite = -1;

        /// <summary>
        /// Sprite index ranges per theme, read by OnSpawn; integer Random.Range excludes its upper
        /// bound, so one theme's Max can equal the next theme's Min without overlap.
        /// </summary>
        private static readonly Dictionary<ZalvimexSmashController.eTheme, MinMaxInt> THEME_SPRITES = new Dictionary<ZalvimexSmashController.eTheme, MinMaxInt>() {
                                    { ZalvimexSmashController.eTheme.POWER_STATION, new MinMaxInt(0, 9)  },
                                    { ZalvimexSmashController.eTheme.WILDFIRE, new MinMaxInt(9, 15)  },
                                    { ZalvimexSmashController.eTheme.AVALANCHE, new MinMaxInt(15, 20)  }
                                };

        protected override bool DeactivateOnCollision
        {
            get
            {
                // Sprites listed here stay active on collision; before the first spawn the index
                // is -1.
                return !m_DoNotDeactivateSprites.Contains(m_CurrentSprite);
            }
        }

        public override void OnSpawn()
        {
            base.OnSpawn();

            m_CurrentSprite = Random.Range(THEME_SPRITES[m_GameController.CurrentTheme].Min, THEME_SPRITES[m_GameController.CurrentTheme].Max);
            
            string spriteName = m_Sprite.AtlasData.Sprites[m_CurrentSprite];
            m_Sprite.SwitchSprite(spriteName);
        }
    }
}
