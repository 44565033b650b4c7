/*
 * Serializable pair and dictionary types mapping each tile type to a list of tiles.
 * OnAfterDeserialize rebuilds the runtime dictionary from the serialized pair list, keeping the
 * first entry per type and repairing or dropping repeats.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DigMinigame {
  [Serializable]
  public class TileTypeGameObjectsPair : Utilities.SerializableKeyValuePair<Tile.eTileType, List<Tile>>
  {
    public TileTypeGameObjectsPair()
      : base()
    {
    }
  }

  [Serializable]
  public class DictionaryOfTilesForTileType : Utilities.EditableSerializableDictionary<Tile.eTileType, List<Tile>, TileTypeGameObjectsPair>
  {
    /// <summary>
    /// Replaces the old dictionary with this new one.
    /// </summary>
    /// <seealso cref="UnityEngine.ISerializationCallbackReceiver"/>
    public override void OnAfterDeserialize()
    {
      this.Clear();

      // The loop assumes the Tile.eTileType values are the integers 0 up to the name count minus
      // one.
      int dictionarySize = Enum.GetNames(typeof(Tile.eTileType)).Length;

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
            if (!ContainsKey((Tile.eTileType)j))
            {
              m_KeyValuePairList[i].Key = (Tile.eTileType)j;
              Add(m_KeyValuePairList[i].Key, m_KeyValuePairList[i].Value);
              addedItem = true;
              break;
            }
          }

          // Every tile type is taken, so the repeated entry is logged as an error and skipped.
          if (!addedItem)
          {
            Debug.LogError("Could not add " + m_KeyValuePairList[i] + ", entry already exists in DictionaryOfTilesForTileType.");
          }
        }
        else
        {
          // A repeated type at or past the name count is never repaired, only warned about.
          Debug.LogWarning("DictionaryOfTilesForTileType is full. It can only contain " + dictionarySize + " entries.");
        }
      }
    }
  }
}
