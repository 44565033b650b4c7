/*
 * Plays a sprite-puppet animation that matches the direction a game object faces. Each direction
 * maps to a child puppet object. The controller shows only that puppet and keeps the current
 * clip's playback time when the direction changes. Initialize must run first: it builds the angle
 * segments, picks the control source that reports an angle, and collects the puppet children.
 * After that, Update turns each reported angle into a direction and calls UpdateAnimation only
 * when the direction changes. PlayAnimation and SetOrientation change the clip or direction
 * directly. DirectionAnglesDictionary rebuilds its lookup from the serialized list and moves
 * duplicate keys to unused direction values.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using Random = System.Random;
using LayerMask = UnityEngine.LayerMask;
using UnityEngine.UI;
using Transform = UnityEngine.Transform;

namespace PuppetAnimation
{
    [Serializable]
    public class DirectionAnglesDictionary : Utilities.EditableSerializableDictionary<eDirections, AngleSegment, DirectionAnglesPair>
    {
        /// <summary>
        /// Rebuilds the dictionary from m_KeyValuePairList. An entry whose key is already taken
        /// gets the first value among 0 to (enum name count − 1) that is not yet a key, and the
        /// list entry is rewritten too. For example, if entries 0 and 1 are both keyed 0, entry 1
        /// is re-keyed to 1. Duplicates at a list index at or past the enum name count are only
        /// logged.
        /// </summary>
        public override void OnAfterDeserialize()
        {
            this.Clear();
            int _numEnums = Enum.GetNames(typeof(eDirections)).Length;

            for (int i = 0; i < m_KeyValuePairList.Count; ++i)
            {
                if (!ContainsKey(m_KeyValuePairList[i].Key))
                {
                    Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
                }
                else
                {
                    if ((i < _numEnums))
                    {
                        bool _found = false;
                        for (int j = 0; j < _numEnums; ++j)
                        {
                            if (!ContainsKey((eDirections)j))
                            {
                                m_KeyValuePairList[i].Key = (eDirections)j;
                                Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
                                _found = true;
                                break;
                            }
                        }

                        if (!_found)
                        {
                            Debug.LogError("Could not add " + m_KeyValuePairList[i] + ", entry already exists in DictionaryOfOrientedGameObjects.");
                        }
                    }
                    else
                    {
                        Debug.LogWarning("DictionaryOfOrientedGameObjects is full. It can only contain " + _numEnums + " entries.");
                    }
                }
            }
        }
    }

    public class AnimationController : Subject
    {
        /// <summary>
        /// Chooses which IAnimationControlType SetControlType creates. With NONE, Update never
        /// changes direction by itself.
        /// </summary>
        [SerializeField] private eAnimationControlType m_AnimationControlType;

        [SerializeField]
        [Tooltip("Polar : [-45,45[, [45, 135[, [135, 225[, [225, 315[\nQuadrant : [0,90[, [90-180[, [180, 270[, [270, 360[" +
             " \nFull : [-22.5, 22.5[, [22.5, 67.5[, etc\nCustom : You have to define one and pass it to Initialize")]
        protected eAnglePresets m_CurrentAnglePreset;

        [SerializeField] protected eDirections m_CurrenDirection = eDirections.EAST;

        [SerializeField]
        protected DirectionalAnimDictionary m_DirectionalAnimations = new DirectionalAnimDictionary();
        protected Dictionary<string, GameObject> m_Puppets = new Dictionary<string, GameObject>();
        protected DirectionAnglesDictionary m_Directions;

        protected string m_CurrentPuppetName = string.Empty;

        protected string m_CurrentAnimationClipName = "Idle";
        protected float m_CurrentAnimationTime = 0.0f;

        protected IAnimationControlType m_AnimationControllerType;

        protected Animation m_Animation;
        protected bool m_Initialized;

        /// <summary>
        /// Compared with m_CurrenDirection in Update, so the puppet is swapped only when the
        /// direction actually changes rather than every frame.
        /// </summary>
        protected eDirections m_PreviousDirection = eDirections.NONE;

        public bool IsActive
        {
            get;
            set;
        }

        /// <summary>
        /// The control object returns an angle for this transform. If that angle falls in no
        /// segment, the previous direction is kept. UpdateAnimation runs only on a real change
        /// between two valid directions.
        /// </summary>
        protected virtual void Update()
        {
            if(PauseManager.Instance.IsPaused || !IsActive) return;
            
            if (m_AnimationControllerType != null)
            {
                m_PreviousDirection = m_CurrenDirection;
                eDirections _direction = GetDirectionFromAngle(m_AnimationControllerType.Update(transform));
                if (_direction != eDirections.NONE) m_CurrenDirection = _direction;

                if (m_PreviousDirection != eDirections.NONE && m_CurrenDirection != eDirections.NONE && m_CurrenDirection != m_PreviousDirection)
                {
                    UpdateAnimation();
                }
            }
        }

        /// <summary>
        /// Setup happens only on the first call. Later calls just reactivate the controller and
        /// reapply the current orientation. m_PreviousDirection is synced here so the next Update
        /// does not see a spurious change.
        /// </summary>
        public virtual void Initialize(DirectionAnglesDictionary directions = null)
        {
            if (!m_Initialized)
            {
                m_Initialized = true;
                SetDirections(directions);
                SetControlType();
                PopulatePuppets();
                m_PreviousDirection = m_CurrenDirection;
            }
            IsActive = true;
            SetOrientation(m_CurrenDirection);
        }

        /// <summary>
        /// Restarts the clip from time zero on the current direction's puppet. It returns the
        /// clip's duration in seconds at this speed. For example, a 2 s clip at speed −0.5 returns
        /// 4.
        /// </summary>
        public virtual float PlayAnimation(string clipName, float speed = 1.0f)
        {
            m_CurrentAnimationClipName = clipName;
            m_CurrentAnimationTime = 0.0f;
            GameObject go = UpdateAnimation(speed);
            m_Animation = go.GetComponent<Animation>();
            return Mathf.Abs(m_Animation[clipName].length / speed);
        }

        /// <summary>
        /// Needs m_Directions, so Initialize must have run. Directions missing from the angle set
        /// are refused and leave the state unchanged.
        /// </summary>
        public virtual bool SetOrientation(eDirections direction)
        {
            if(!m_Directions.ContainsKey(direction)) return false;
            m_CurrenDirection = direction;
            UpdateAnimation();
            return true;
        }

        public enum eAnglePresets
        {
            POLAR,
            QUADRANT,
            FULL,
            CUSTOM
        }

        /// <summary>
        /// The second test shifts the angle down by 360, so angles above 360 still fall in segments
        /// that start below zero. For example, with a segment [-45, 45[, the angle 350 becomes −10
        /// and matches. When segments overlap, the first one enumerated wins.
        /// </summary>
        protected virtual eDirections GetDirectionFromAngle(float angle)
        {
            foreach (KeyValuePair<eDirections, AngleSegment> ds in m_Directions)
            {
                if ((angle >= ds.Value.m_MinAngle && angle < ds.Value.m_MaxAngle) || (angle - 360 >= ds.Value.m_MinAngle && angle - 360 < ds.Value.m_MaxAngle))
                {
                    return ds.Key;
                }
            }

            return eDirections.NONE;
        }

        /// <summary>
        /// First hides the outgoing puppet and saves its clip time. On the first call no puppet
        /// name is set yet, so this step is skipped and m_Animation may still be unset.
        /// </summary>
        protected virtual GameObject UpdateAnimation(float speed = 1.0f)
        {
            GameObject puppet = null;

            if (!string.IsNullOrEmpty(m_CurrentPuppetName) && !string.IsNullOrEmpty(m_CurrentAnimationClipName))
            {
                puppet = m_Puppets[m_CurrentPuppetName];
                if (m_Animation.GetClip(m_CurrentAnimationClipName) != null)
                {
                    m_CurrentAnimationTime = m_Animation[m_CurrentAnimationClipName].time;
                    m_Animation.Stop();
                }
                puppet.SetActive(false);
            }

            // A direction flagged m_IsReverseOf reuses the puppet of m_ReverseDirection. Its own
            // m_InverseScaleVector is still applied, so one puppet can serve two directions.
            if (m_DirectionalAnimations[m_CurrenDirection].m_IsReverseOf)
            {
                m_CurrentPuppetName = m_DirectionalAnimations[m_DirectionalAnimations[m_CurrenDirection].m_ReverseDirection].m_AnimationPuppetName;
                if (!string.IsNullOrEmpty(m_CurrentPuppetName)) puppet = m_Puppets[m_CurrentPuppetName];
            }
            else
            {
                m_CurrentPuppetName = m_DirectionalAnimations[m_CurrenDirection].m_AnimationPuppetName;
                if (!string.IsNullOrEmpty(m_CurrentPuppetName)) puppet = m_Puppets[m_CurrentPuppetName];
            }
            

            puppet.transform.localScale = m_DirectionalAnimations[m_CurrenDirection].m_InverseScaleVector;
            puppet.SetActive(true);
            m_Animation = puppet.GetComponent<Animation>();
            m_Animation.Stop();

            // The new puppet resumes the clip at the saved time, so changing direction does not
            // restart the motion. With a negative speed it starts at the clip's end instead, so
            // reverse playback covers the whole clip.
            if (m_Animation.GetClip(m_CurrentAnimationClipName) != null)
            {
                m_Animation[m_CurrentAnimationClipName].speed = speed;
                var animTime = (speed > 0) ? m_CurrentAnimationTime : m_Animation[m_CurrentAnimationClipName].length;
                m_Animation[m_CurrentAnimationClipName].time = animTime;
                m_Animation.Play(m_CurrentAnimationClipName);
            }

            return puppet;
        }

        /// <summary>
        /// The presets supply ready-made angle segments. CUSTOM uses the argument exactly as
        /// passed.
        /// </summary>
        protected virtual void SetDirections(DirectionAnglesDictionary directions = null)
        {
            switch (m_CurrentAnglePreset)
            {
                case eAnglePresets.QUADRANT:
                    m_Directions = new QuadrantAnglePreset().m_Directions;
                    break;
                case eAnglePresets.POLAR:
                    m_Directions = new PolarAnglesPreset().m_Directions;
                    break;
                case eAnglePresets.FULL:
                    m_Directions = new FullAnglePreset().m_Directions;
                    break;
                case eAnglePresets.CUSTOM:
                    m_Directions = directions;
                    break;
            }
        }

        /// <summary>
        /// Enum values not handled here leave m_AnimationControllerType unchanged.
        /// </summary>
        protected virtual void SetControlType()
        {
            switch (m_AnimationControlType)
            {
                case eAnimationControlType.MOVEMENT:
                    m_AnimationControllerType = new MovementAnimationController();
                    break;
                case eAnimationControlType.NONE:
                    m_AnimationControllerType = null;
                    break;
            }
        }

        /// <summary>
        /// j counts the entries that have a puppet name. Every child is searched, including
        /// inactive ones, and each match is stored by name and hidden. The search stops once the
        /// map holds j puppets.
        /// </summary>
        protected virtual void PopulatePuppets()
        {
            var j = 0;
            foreach (DirectionalAnimContainer dac in m_DirectionalAnimations.Values)
            {
                if (!string.IsNullOrEmpty(dac.m_AnimationPuppetName)) j++;
            }
            var _children = GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < _children.Length; ++i)
            {
                foreach (DirectionalAnimContainer dac in m_DirectionalAnimations.Values)
                {
                    if (!string.IsNullOrEmpty(dac.m_AnimationPuppetName) && _children[i].name == dac.m_AnimationPuppetName)
                    {
                        m_Puppets[dac.m_AnimationPuppetName] = _children[i].gameObject;
                        _children[i].gameObject.SetActive(false);

                        if (m_Puppets.Count == j) return;
                    }
                }
            }
        }
    }
}
