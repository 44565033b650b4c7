/*
 * Serializable pair and dictionary types that map each orientation to a BaseHint, so hints can be
 * edited per direction. OnAfterDeserialize rebuilds the runtime dictionary from the serialized
 * pair list, keeping the first entry for each key.
 */
using UnityEngine;
using System;

namespace DigMinigame {
  [Serializable]
  public class DirectionHintPair : Utilities.SerializableKeyValuePair<eOrientation, BaseHint>
  {
    public DirectionHintPair()
      : base()
    {
    }
  }

  [Serializable]
  public class DictionaryOfDirectionalHints : Utilities.EditableSerializableDictionary<eOrientation, BaseHint, DirectionHintPair>
  {
    /// <summary>
    /// Replaces old dictionary.
    /// </summary>
    /// <seealso cref="UnityEngine.ISerializationCallbackReceiver"/>
    public override void OnAfterDeserialize()
    {
      this.Clear();

      // N is the number of eOrientation names; the repair loop below casts 0..N-1 to eOrientation,
      // so it relies on the enum values being exactly those integers.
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

          if (!addedItem)
          {
            Debug.LogError("Could not add " + m_KeyValuePairList[i] + ", entry already exists in " + this.GetType());
          }
        }
        else
        {
          // A duplicate at index N or beyond cannot be repaired and is left out of the dictionary.
          Debug.LogWarning(this.GetType() + " is full. It can only contain " + dictionarySize + " entries.");
        }
      }
    }
  }
}
