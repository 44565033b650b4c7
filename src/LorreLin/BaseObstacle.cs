using System.Collections;
using System;
using UnityEngine;
using TelraTia.LandanoAnimations;

namespace LorreLin
{
    // BaseObstacle.cs is the base class for all the obstacles part of a pattern
    public abstract class BaseObstacle : MonoBehaviour
    {
        [Header("Base obstacle")]
        [SerializeField]
        protected Collider m_Collider;

        [SerializeField]
        protected GameObject m_Visual;

        [SerializeField]
        protected LandanoAnimator m_ExplosionAnimator;
        [SerializeField]
        protected string m_ExplosionAnimationName;

        /// <summary>
        /// Each obstacle's visual scales from one toward this size as it moves down the screen.
        /// </summary>
        [SerializeField]
        private Vector3 m_MaxScale = Vector3.one;


        // game controller reference
        protected ZalvimexSmashController m_GameController;

        // have we been initialized
        protected bool m_IsInitialized;

        private float m_ScreenHeight = 1.0f;
        private float m_ScreenTopPositionY;

        private bool m_HasCollided;


        public bool HasCollided
        {
            get { return m_HasCollided; }
        }

        /// <summary>
        /// Subclasses that return false keep their visual shown after a hit and skip the explosion
        /// once the game is over.
        /// </summary>
        protected virtual bool DeactivateOnCollision
        {
            get { return true; }
        }

        protected virtual void Update()
        {
            if (PauseManager.Instance.IsPaused)
            {
                m_ExplosionAnimator.PauseAnimation();
            }
            else
            {
                m_ExplosionAnimator.ResumeAnimation();

                // scale the element up (or down)
                m_Visual.transform.localScale = Vector3.Lerp(Vector3.one, m_MaxScale, Mathf.Abs(m_Visual.transform.position.y - m_ScreenTopPositionY) / m_ScreenHeight);
            }
        }

        // called when the pattern is initialized
        public virtual void Initialize(ZalvimexSmashController controller)
        {
            m_GameController = controller;

            m_ScreenHeight = CameraManager.Instance.MainCamera.orthographicSize * 2.0f;
            m_ScreenTopPositionY = CameraManager.Instance.MainCamera.orthographicSize;

            m_IsInitialized = true;
        }

        /// <summary>
        /// The collider is disabled first so the same obstacle cannot register a second hit.
        /// </summary>
        public virtual void OnCollision()
        {
            // deactivate the collider and keep track of the fact that we collided
            m_Collider.enabled = false;
            m_HasCollided = true;


            // should we deactivate the visual 
            if (DeactivateOnCollision)
            {
                m_Visual.SetActive(false);
            }
            else
            {
                // if we are leaving, do not run explosion animation
                if (m_GameController.IsGameOver)
                {
                    return;
                }
            }
                

            // enable the fireball and position it at the elements position
            m_ExplosionAnimator.transform.position = m_Visual.transform.position;
            m_ExplosionAnimator.gameObject.SetActive(true);

            // play the fireball animation
            if (!m_ExplosionAnimator.IsPlaying(m_ExplosionAnimationName))
            {
                Hashtable props = new Hashtable();
                props.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
                props.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, new Action<string>(OnExplosionDone));
                m_ExplosionAnimator.Play(m_ExplosionAnimationName, props);
            }
        }

        /// <summary>
        /// Scale is reset before the visual is shown so it does not appear at its old, enlarged
        /// size for a frame.
        /// </summary>
        public virtual void OnSpawn()
        {
            // reset stuff
            Reset();

            // re-enable the visual and set the scale to the default scale
            m_Visual.transform.localScale = Vector3.one;
            m_Visual.SetActive(true);
        }

        // called when the pattern is spawned and should be reset for reuse
        public virtual void Reset()
        {
            // activate the collider in case it has been disabled earlier on collision
            m_Collider.enabled = true;
            m_HasCollided = false;
        }

        private void OnExplosionDone(string animation)
        {
            m_ExplosionAnimator.gameObject.SetActive(false);
        }
    }
}
