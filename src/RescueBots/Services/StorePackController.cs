/*
 * A store pack panel that takes its pack name from its GameObject's name at Start, shows itself
 * through LoadBot, hides itself through Disable and plays its voice-over clip on request.
 * OnDestroy and SetPackAsCurrentDisplayedPack do nothing here and are virtual so subclasses can
 * add behaviour.
 */
using UnityEngine;

namespace RescueBots.Services
{
    /// <summary>
    /// A pack panel of the store. PackName is the pack's name in the pack definition.
    /// </summary>
    public class StorePackController : MonoBehaviour
    {
        protected const string COLOR_RAMP_SHADER = "TelraTia/Color Ramp";
        protected const string COLOR_RAMP_PATH = "ColorRamps/";

        [SerializeField]
        protected GameObject m_TitleBar;

        [SerializeField]
        protected Animation m_PulseAnimation;

        [SerializeField]
        protected string m_PackVO;

        public string PackName { get; set; }

        protected virtual void Start()
        {
            // Start runs after Awake, so PackName is null until then unless set from outside, and
            // this line overwrites any value set earlier.
            PackName = gameObject.name;
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void LoadBot()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        public virtual void SetPackAsCurrentDisplayedPack(bool current = true)
        {
        }

        public void PlayPackVO()
        {
            // An unset or empty voice-over name plays nothing.
            if (!string.IsNullOrEmpty(m_PackVO))
            {
                VOController.Instance.PlayVO(new VOController.sVOInfo(m_PackVO, false, true));
            }
        }
    }
}
