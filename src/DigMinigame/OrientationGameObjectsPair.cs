/*
 * Serializable pair and dictionary types mapping each orientation to a LandanoAnimatedSprite.
 * OnAfterDeserialize rebuilds the runtime dictionary from the serialized pair list, adding each
 * key the first time it is seen.
 */
using UnityEngine;
using System;

namespace DigMinigame {
  [Serializable]
  public class OrientationGameObjectsPair : Utilities.SerializableKeyValuePair<eOrientation, LandanoAnimatedSprite>
  {
    public OrientationGameObjectsPair()
      : base()
    {
    }
  }

  [Serializable]
  public class DictionaryOfOrientedGameObjects : Utilities.EditableSerializableDictionary<eOrientation, LandanoAnimatedSprite, OrientationGameObjectsPair>
  {
    /// <summary>
    /// Replaces old dictionary.
    /// </summary>
    /// <seealso cref="UnityEngine.ISerializationCallbackReceiver"/>
    public override void OnAfterDeserialize()
    {
      this.Clear();

      // Counts eOrientation names; the loop below treats 0 up to this count minus one as all the
      // valid keys.
      int dictionarySize = Enum.GetNames(typeof(eOrientation)).Length;

      // Add key pairs to the dictionary if possible
      for (int i = 0; i < m_KeyValuePairList.Count; i++)
      {
        if (!ContainsKey(m_KeyValuePairList[i].Key))
        {
          Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
        }
        else if (i < dictionarySize)
        {
          bool addedItem = false;

          for (int j = 0; j < dictionarySize; j++)
          {
            if (!ContainsKey((eOrientation)j))
            {
              m_KeyValuePairList[i].Key = (eOrientation)j;
              Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
              addedItem = true;
              break;
            }
          }

          // Every enum value is already used, so the duplicate is logged and dropped.
          if (!addedItem)
          {
            Debug.LogError("Could not add " + m_KeyValuePairList[i] + ", entry already exists in DictionaryOfOrientedGameObjects.");
          }
        }
        else
        {
          // Duplicates at or past the enum count are skipped with only a warning.
          Debug.LogWarning("DictionaryOfOrientedGameObjects is full. It can only contain " + dictionarySize + " entries.");
        }
      }
    }
  }
}
