/*
 * Defines serializable types that pair each eDirections value with an angle segment or with
 * animation settings. The animation dictionary is rebuilt from its serialized pair list after
 * deserialization.
 */
using UnityEngine;
using System;
using Utilities;

namespace PuppetAnimation
{
    [Serializable]
    public class DirectionalAnimContainer
    {
        public bool             m_IsReverseOf;
        public eDirections      m_ReverseDirection;
        public string           m_AnimationPuppetName;
        public Vector3          m_InverseScaleVector = Vector3.one;
    }

    #region DIR_AND_ANGLES_PAIR
    [Serializable]
    public class DirectionAnglesPair : Utilities.SerializableKeyValuePair<eDirections, AngleSegment>
    {
    }
    #endregion

    [Serializable]
    public class DirectionAnimPair : SerializableKeyValuePair<eDirections, DirectionalAnimContainer>
    {
    }

    [Serializable]
    public class DirectionalAnimDictionary : EditableSerializableDictionary<eDirections, DirectionalAnimContainer, DirectionAnimPair>
    {
        public override void OnAfterDeserialize()
        {
            // Clearing first rebuilds from the list alone, so a repeated deserialization does not
            // Add keys that already exist.
            this.Clear();

            // The count of enum names caps how many distinct keys can exist.
            int maxDictionarySize = System.Enum.GetNames(typeof(eDirections)).Length;

            for (int i = 0; i < m_KeyValuePairList.Count; i++)
            {
                if (!this.ContainsKey(m_KeyValuePairList[i].Key))
                {
                    this.Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
                }
                else if (i < maxDictionarySize)
                {
                    // A duplicate key in the early entries moves to the lowest unused enum value,
                    // counting up from 0, and the list entry itself is rewritten. For example, a
                    // second NORTH entry takes (eDirections)0 if that value is free.
                    bool foundFreeSpot = false;
                    for (int y = 0; y < maxDictionarySize; y++)
                    {
                        if (!ContainsKey((eDirections)y))
                        {
                            m_KeyValuePairList[i].Key = (eDirections)y;
                            this.Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
                            foundFreeSpot = true;
                            break;
                        }
                    }
                    if (!foundFreeSpot)
                        Debug.LogError("Could not add " + m_KeyValuePairList[i] + ", entry already exists in DictionaryOfOrientedGameObjects.");
                }
                else
                {
                    // A duplicate at an index at or beyond that count is dropped, and only this
                    // warning is logged.
                    Debug.LogWarning("DictionaryOfOrientedGameObjects is full. It can only contain " + maxDictionarySize + " entries.");
                }
            }
        }
    }
}
