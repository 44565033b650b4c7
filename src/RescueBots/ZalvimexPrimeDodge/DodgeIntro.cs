/*
 * Intro state that starts the voice-over from m_IntroVoPath and marks itself done in the same
 * call, without waiting for the line to end.
 */
using UnityEngine;
using VO;

namespace RescueBots.ZalvimexPrimeDodge
{
    public class DodgeIntro : MinigameIntroState
    {
        #region InspectorVariables
        [SerializeField] 
        private string m_IntroVoPath;
        #endregion
        public override void OnBegin()
        {
            base.OnBegin();

            VOController.sVOInfo introVoInfo = new VOController.sVOInfo(m_IntroVoPath);
            VOController.Instance.PlayVO(introVoInfo);
            m_IsDone = true;
        }

    }

}
