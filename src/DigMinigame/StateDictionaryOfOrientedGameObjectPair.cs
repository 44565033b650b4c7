/*
 * Serializable pair and dictionary types mapping each eState to a nested dictionary of oriented
 * sprites, giving a two-level lookup by state and then by orientation. OnAfterDeserialize rebuilds
 * the outer runtime dictionary from the serialized pair list, using the same duplicate-key repair
 * as the orientation dictionaries.
 */
using UnityEngine;
using System;

namespace DigMinigame {
  [Serializable]
  public class StateDictionaryOfOrientedGameObjectPair : Utilities.SerializableKeyValuePair<eState, DictionaryOfOrientedGameObjects>
  {
    public StateDictionaryOfOrientedGameObjectPair()
    : base()
    {
    }
  }

  [Serializable]
  public class DictionaryOfStateToDictionaryofOrientatedGameObjects : Utilities.EditableSerializableDictionary<eState, DictionaryOfOrientedGameObjects, StateDictionaryOfOrientedGameObjectPair>
  {
    /// <summary>
    /// Replaces old dictionary.
    /// </summary>
    /// <seealso cref="UnityEngine.ISerializationCallbackReceiver"/>
    public override void OnAfterDeserialize()
    {
      this.Clear();

      // The eState name count bounds both which list indices may be repaired and which integer
      // values are tried as replacement keys.
      int dictionarySize = Enum.GetNames(typeof(eState)).Length;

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
            if (!ContainsKey((eState)j))
            {
              m_KeyValuePairList[i].Key = (eState)j;
              Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
              addedItem = true;
              break;
            }
          }

          // No eState value is left free, so the entry cannot be placed and an error is logged.
          if (!addedItem)
          {
            Debug.LogError("Could not add " + m_KeyValuePairList[i] + ", entry already exists in DictionaryOfStateToDictionaryofOrientatedGameObjects.");
          }
        }
        else
        {
          // Entries at index eState count or above are ignored when their key repeats.
          Debug.LogWarning("DictionaryOfStateToDictionaryofOrientatedGameObjects is full. It can only contain " + dictionarySize + " entries.");
        }
      }
    }
  }
}
