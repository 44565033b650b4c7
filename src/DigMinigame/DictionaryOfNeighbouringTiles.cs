/*
 * Rebuilds the dictionary from its serialized list of orientation-to-Tile-list pairs after Unity
 * deserializes it, giving each orientation a single key. If an entry repeats a key already added,
 * the first enum value not yet present is written into that list entry and used as its key.
 * Duplicates found at list positions equal to or beyond the number of orientations are left out
 * with a warning, and a duplicate with no free value left logs an error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DigMinigame
{
    [Serializable]
    public class DictionaryOfNeighbouringTiles : Utilities.EditableSerializableDictionary<DigMinigame.eOrientation, List<DigMinigame.Tile>, NeighbouringTilesPair>
    {
        public DictionaryOfNeighbouringTiles() {}


        //*********************************************
        // ISerializationCallbackReceiver implementation
        //*********************************************
        public override void OnAfterDeserialize()
        {
            // Start from an empty dictionary, or keys from an earlier pass would count as
            // duplicates.
            this.Clear(); 
            // The free-key search covers values 0 up to this count minus one, cast to
            // eOrientation.
            int enumLengthExclusive = System.Enum.GetNames(typeof(eOrientation)).Length;
            for (int indexKeyPair = 0; indexKeyPair < this.m_KeyValuePairList.Count; indexKeyPair++)
            {
                 // Check if the KeyValuePair already exists
                if (!this.ContainsKey(m_KeyValuePairList[indexKeyPair].Key))
                {
                    Add(m_KeyValuePairList[indexKeyPair].Key, m_KeyValuePairList[indexKeyPair].Value);
                }
                else
                {
                    // The condition checks the list position against the enum count, so a later
                    // duplicate goes to the warning branch even when a free orientation remains.
                    if (indexKeyPair < enumLengthExclusive)
                    {
                        // KeyValuePair already exists. Pick the first avaiable one in the enum
                        bool isAdded = false;
                        for (int indexEnum = 0; indexEnum < enumLengthExclusive; indexEnum++)
                        {
                            if (!this.ContainsKey((eOrientation)indexEnum))
                            {
                                // Rekeying the list entry keeps the list and the dictionary in
                                // step. Example: entries holding values 2 and 2 turn the second
                                // into 0 if 0 is free.
                                m_KeyValuePairList[indexKeyPair].Key = (eOrientation)indexEnum;
                                Add(m_KeyValuePairList[indexKeyPair].Key, m_KeyValuePairList[indexKeyPair].Value);
                                isAdded = true;
                                break;
                            }
                        }

                        if (!isAdded)
                        {
                            Debug.LogError("Could not add " + m_KeyValuePairList[indexKeyPair] + ", entry already exists in DictionaryOfLockableCharacters.");
                        }
                    }
                    else
                    {
                        Debug.LogWarning("DictionaryOfLockableCharacters is full. It can only contain " + enumLengthExclusive + " entries.");
                    }
                }
            }
        }
    }
}
