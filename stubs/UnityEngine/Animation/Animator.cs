// Stand-in for the Unity engine's Animator: states named after the controller's clips, played by game time; parameters and triggers are kept (no transition graph).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip) { this.clip = clip; weight = 1f; }
        public AnimationClip clip { get; }
        public float weight { get; }
    }

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        internal AnimatorStateInfo(string name, float normalizedTime, float length, bool loop)
        {
            m_Name = name; this.normalizedTime = normalizedTime; this.length = length; this.loop = loop;
        }
        /// <summary>
        /// Only the bare clip name matches here. Unity's IsName also accepts the layer-qualified
        /// path, such as "Base Layer.Run".
        /// </summary>
        public bool IsName(string name) { return name == m_Name; }
        public float normalizedTime { get; }
        public float length { get; }
        public bool loop { get; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [NonSerialized] private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        [NonSerialized] private AnimationClip m_State;
        [NonSerialized] private float m_Time;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; m_State = null; m_Time = 0f; } }

        private AnimationClip State
        {
            get
            {
                // Until Play is called, the controller's first clip stands as the current state.
                // Unity starts in the layer's default state instead.
                if (m_State == null && m_Controller != null && m_Controller.animationClips.Length > 0) m_State = m_Controller.animationClips[0];
                return m_State;
            }
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimationClip clip = m_Controller == null ? null : System.Array.Find(m_Controller.animationClips, c => c.name == stateName);
            if (clip == null) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            if (clip != m_State) { m_State = clip; m_Time = 0f; }
            if (!float.IsNegativeInfinity(normalizedTime)) m_Time = normalizedTime * clip.length;
        }

        /// <summary>
        /// The transition duration is ignored: the state switches at once, from its start, so no
        /// blend is ever reported. Unity blends the two states over that fraction of the state's
        /// length.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip clip = State;
            if (clip == null) return new AnimatorStateInfo(null, 0f, 0f, false);
            return new AnimatorStateInfo(clip.name, clip.length > 0f ? m_Time / clip.length : 0f, clip.length, clip.wrapMode == WrapMode.Loop);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return State == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo(State) };
        }

        /// <summary>
        /// A trigger here stays true until ResetTrigger, and any name is accepted. In Unity a
        /// transition consumes the trigger, and a parameter the controller lacks only gives a
        /// warning.
        /// </summary>
        public void SetTrigger(string name) { m_Parameters[name] = true; }
        public void ResetTrigger(string name) { m_Parameters[name] = false; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public bool GetBool(string name) { object v; return m_Parameters.TryGetValue(name, out v) && (bool)v; }
        public float GetFloat(string name) { object v; return m_Parameters.TryGetValue(name, out v) ? (float)v : 0f; }
        public int GetInteger(string name) { object v; return m_Parameters.TryGetValue(name, out v) ? (int)v : 0; }

        private void Update() { Update(Time.deltaTime); }

        public void Update(float deltaTime)
        {
            AnimationClip clip = State;
            if (clip == null) return;
            m_Time += deltaTime * speed;
            if (clip.wrapMode != WrapMode.Loop) m_Time = Mathf.Clamp(m_Time, 0f, clip.length);
        }
    }
}
