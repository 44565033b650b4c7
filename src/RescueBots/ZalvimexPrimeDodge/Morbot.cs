/*
 * Controls a flying enemy that shoots a projectile at the player. StartShoot picks at random
 * between a jump and a normal shot and reports the choice through onShoot; a jump first lerps the
 * animator down to m_LerpToBottomTransform. The charge clip's end calls Shoot, which launches the
 * projectile, starts the lerp back up when needed and plays the shoot-end clip, whose end returns
 * to the looping idle. Update drives both lerps and freezes while PauseManager reports a pause,
 * and the fly sound loops from Initialize until PlayDisabledSFX or OnDestroy stops it.
 */
using System.Collections;
using TelraTia.LandanoAnimations;
using UnityEngine;

namespace RescueBots.ZalvimexPrimeDodge
{
    public class Morbot : MonoBehaviour
    {
        #region ConfigManagerKeys
        private const string CONFIG_KEY_MORBOTS_PROJECTILE_SPEED = "DodgeMinigameMorbotsProjectileSpeed";
        #endregion

        #region Consts
        private const string SHOOT_CHARGE = "ShootCharge";
        private const string SHOOT_END = "ShootEnd";
        private const string SHOOT_START = "ShootCharge";
        private const string IDLE = "ShootingPosesIdle";
        private const string END_HIT = "ShootingPosesHITDOWN";
        private const string MORBOT_HIT_ANIM = "ShootingPosesHITDOWN";
        private const string MORBOT_DOWN_ANIM = "DownCycle";
        #endregion
        
        #region SFX_TAGS
        private const string FLY_LOOP_TAG = "MorbotFlySFXLoop";
        #endregion
        #region SFX_KEYS
        private const string FLY_SFX_START = "TRBGRH_OPD_MorbotFly_START";
        private const string FLY_SFX_LOOP = "TRBGRH_OPD_MorbotFly_LOOP";
        private const string FLY_SFX_END = "TRBGRH_OPD_MorbotFly_END";
        private const string SHOOT_SFX = "TRBGRH_OPD_MorbotShoot";
        private const string DISABLED_SFX = "TRBGRH_OPD_MorbotDestroyed";
        #endregion
        #region ConfigManagerValues
        /// <summary>
        /// Used when the configuration has no value for the speed key; the configured value is what
        /// the projectile receives.
        /// </summary>
        private const float DEFAULT_MORBOTS_PROJECTILE_SPEED = 900f;
        #endregion

        /// <summary>
        /// Seconds for each of the down and back-up lerps of the animator's local position.
        /// </summary>
        private const float LERP_TO_BOTTOM_TME = 0.5f;
        #region InspectorVariables
        [SerializeField]
        private LandanoAnimator m_Animator;
        [SerializeField]
        private Transform m_LerpToBottomTransform;
        [SerializeField]
        private Transform m_ShootAnchor;
        [SerializeField]
        MorbotProjectile m_Projectile;
        #endregion
        #region MemberVariables
        private System.Action m_SuccessfulDodge;

        /// <summary>
        /// Chosen in StartShoot and passed both to the onShoot callback and to the projectile in
        /// Shoot.
        /// </summary>
        private bool m_IsJump;
        private bool m_IsShooting;
        /// <summary>
        /// True from StartShoot until the shoot-end clip ends and PlayIdleAnimation runs.
        /// </summary>
        public bool IsShooting
        {
            get { return m_IsShooting; }
        }
        private bool m_LerpToBottom;
        private bool m_LerpToDefault;
        /// <summary>
        /// Lerp timer; reset to 0 when each lerp starts and it keeps advancing while neither lerp
        /// runs.
        /// </summary>
        private float m_CurrentTime;

        private System.Action<Obstacle, bool> m_OnShoot;
        #endregion

        #region Unity methods
        private void Update()
        {
            if (PauseManager.Instance.IsPaused)
                return;
            m_CurrentTime += Time.deltaTime;
            if (m_LerpToBottom)
            {
                // Vector3.Lerp clamps t to 1, so on the frame that passes 0.5 seconds the animator
                // lands on the bottom position, which the equality test in Shoot depends on.
                // Example: at 0.25 seconds it is halfway down.
                m_Animator.transform.localPosition = Vector3.Lerp(Vector3.zero, m_LerpToBottomTransform.localPosition,
                                                                    m_CurrentTime / LERP_TO_BOTTOM_TME);
                if (m_CurrentTime > LERP_TO_BOTTOM_TME)
                {
                    m_LerpToBottom = false;
                    StartShootAnimation();
                }
            }
            else if (m_LerpToDefault)
            {
                m_Animator.transform.localPosition = Vector3.Lerp(m_LerpToBottomTransform.localPosition, Vector3.zero,
                                                                    m_CurrentTime / LERP_TO_BOTTOM_TME);
                if (m_CurrentTime > LERP_TO_BOTTOM_TME)
                {
                    m_CurrentTime = 0.0f;
                    m_LerpToDefault = false;
                }
            }
        }

        private void OnDestroy()
        {
            m_SuccessfulDodge = null;
            if(!AudioManager.IsInstanceNull)
            {
                // Only touches AudioManager.Instance when the singleton exists, so teardown after
                // the audio manager is gone skips the stop.
                AudioManager.Instance.StopLoopingSFX(FLY_LOOP_TAG, false);
            }
        }
        #endregion
        public void Initialize(float projectileSpeed, float projectileStopX, float projectileStartX, float playerLeftExtent, System.Action successfulDodge, 
                               System.Action<Obstacle, bool> onShoot)
        {
            float projectileSpeedFromConfig = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_MORBOTS_PROJECTILE_SPEED, DEFAULT_MORBOTS_PROJECTILE_SPEED);
            m_SuccessfulDodge = successfulDodge;
            m_OnShoot = onShoot;
            m_Projectile.Initialize(projectileSpeedFromConfig, projectileStopX, playerLeftExtent);
            // Passing string.Empty reuses the clip-ended path, which clears m_IsShooting and
            // starts the idle loop at the end of the frame.
            PlayIdleAnimation(string.Empty);
            AudioManager.Instance.PlayLoopingSFX(FLY_LOOP_TAG, FLY_SFX_START, FLY_SFX_LOOP, FLY_SFX_END);
        }

        #region Helper Methods
        public void StartShoot()
        {
            m_IsShooting = true;
            // Integer Random.Range excludes the upper bound, so this yields 0 or 1, a 50 percent
            // chance of a jump shot.
            m_IsJump = Random.Range(0, 2) == 0 ? true : false;
            if(m_OnShoot != null)
            {
                // The listener hears about the shot and its jump flag before any lerp or animation
                // starts.
                m_OnShoot(m_Projectile, m_IsJump);
            }
            if (m_IsJump)
            {
                m_CurrentTime = 0.0f;
                m_LerpToBottom = true;
            }
            else
            {
                StartShootAnimation();
            }
        }

        public void Pause()
        {
            m_Animator.PauseAnimation();
        }

        public void Resume()
        {
            m_Animator.ResumeAnimation();
        }
        public void PlayHitAnimation()
        {
            m_Animator.Play(MORBOT_HIT_ANIM);
            Hashtable parameters = new Hashtable();
            // The looping DownCycle clip is queued behind the hit clip, so the morbot stays in the
            // down loop after the hit plays.
            parameters.Add(LandanoAnimator.eAnimationParameters.QUEUE, true);
            parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
            m_Animator.Play("DownCycle", parameters);
        }

        public void PlayDisabledSFX()
        {
            AudioManager.Instance.StopLoopingSFX(FLY_LOOP_TAG, false);
            AudioManager.Instance.PlaySFX(DISABLED_SFX);
        }
        #endregion

        #region Animation
        private void StartShootAnimation()
        {
            Hashtable parameters = new Hashtable();
            System.Action<string> shootAction = Shoot;
            parameters.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, shootAction);
            // When the charge clip ends the animator calls Shoot with the clip name.
            m_Animator.Play(SHOOT_CHARGE, parameters);
            AudioManager.Instance.PlaySFX(SHOOT_SFX);
        }
        private void Shoot(string previousAnim)
        {
            // After a jump shot the animator sits on the bottom position, so the lerp back to the
            // default position starts here.
            if (m_Animator.transform.localPosition == m_LerpToBottomTransform.localPosition)
            {
                m_CurrentTime = 0.0f;
                m_LerpToBottom = false;
                m_LerpToDefault = true;
            }
            // The projectile gets the jump flag, the muzzle position and the successful-dodge
            // callback stored in Initialize.
            m_Projectile.StartMoving(m_IsJump, m_ShootAnchor.position, m_SuccessfulDodge);
            Hashtable parameters = new Hashtable();
            System.Action<string> playIdleAnimation = PlayIdleAnimation;
            parameters.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, playIdleAnimation);
            parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
            m_Animator.Play(SHOOT_END, parameters);
        }

        private void PlayIdleAnimation(string previousAnim)
        {
            m_IsShooting = false;
            // Started by name, so renaming PlayIdleAnimationEOF breaks the return to idle; the
            // idle clip then begins after WaitForEndOfFrame instead of inside the animator's
            // clip-ended callback.
            StartCoroutine("PlayIdleAnimationEOF");

        }
        private IEnumerator PlayIdleAnimationEOF()
        {
            yield return new WaitForEndOfFrame();
            Hashtable parameters = new Hashtable();
            parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
            m_Animator.Play(IDLE, parameters);
        }
        #endregion
    }
}
