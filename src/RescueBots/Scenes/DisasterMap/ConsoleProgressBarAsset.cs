/*
 * Clips the progress bar sprite through a private copy of its material that uses a clipping
 * shader. The copy is created on the first UpdateClipping call and destroyed with this component.
 */
using UnityEngine;

namespace RescueBots.Scenes.DisasterMap
{
    public class ConsoleProgressBarAsset : MonoBehaviour
    {
        private const string SHADER_NAME_CLIP_WIDTH_DEFAULT = "TelraTia/Clip Width";
        private const string SHADER_PROPERTY_CLIP_MIN = "_PositionBottom";
        private const string SHADER_PROPERTY_CLIP_MAX = "_PositionTop";
        /// <summary>
        /// Both clip properties start at minus this value on the new material; only the top one is
        /// changed afterwards.
        /// </summary>
        private const float  CLIP_VALUE_LIMIT         = 512.0f;

        [Header("Progress Bar")]
        [SerializeField]
        private LandanoSprite m_Sprite;

        private Material m_ProgressBarMaterial;

        [SerializeField]
        private string m_ClipShader = SHADER_NAME_CLIP_WIDTH_DEFAULT;

        private void OnDestroy()
        {
            if (m_ProgressBarMaterial != null)
            {
                Destroy(m_ProgressBarMaterial);
                m_ProgressBarMaterial = null;
            }
        }

        public void UpdateClipping(float clipPosition, int totalMissions, int completedMissions)
        {
            InitializeProgressBarMaterial();

            m_ProgressBarMaterial.SetFloat(SHADER_PROPERTY_CLIP_MAX, clipPosition);
        }

        /// <summary>
        /// Before the first UpdateClipping there is no material yet, so only the renderer is
        /// toggled.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            if (m_ProgressBarMaterial != null)
            {
                Color colour     = m_ProgressBarMaterial.color;
                colour.a         = alpha;
                m_ProgressBarMaterial.color = colour;
            }
            m_Sprite.MeshRenderer.enabled = (alpha > 0.0f);
        }

        private void InitializeProgressBarMaterial()
        {
            if (m_ProgressBarMaterial == null)
            {
                // The copy is assigned back as the shared material, so clip and colour changes
                // stay off the original asset that other renderers may share.
                m_ProgressBarMaterial        = new Material(m_Sprite.MeshRenderer.sharedMaterial);
                m_ProgressBarMaterial.shader = Shader.Find(m_ClipShader);

                m_ProgressBarMaterial.SetFloat(SHADER_PROPERTY_CLIP_MIN, -CLIP_VALUE_LIMIT);
                m_ProgressBarMaterial.SetFloat(SHADER_PROPERTY_CLIP_MAX, -CLIP_VALUE_LIMIT);

                m_Sprite.MeshRenderer.sharedMaterial = m_ProgressBarMaterial;
            }
        }
    }
}
