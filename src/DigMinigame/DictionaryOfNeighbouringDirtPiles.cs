/*
 * Rebuilds the dictionary from its serialized list of orientation-to-GameObject-list pairs after
 * Unity deserializes it, so each orientation appears once as a key. A list entry whose key is
 * already taken is rekeyed to the lowest enum value still free, and that list entry itself is
 * changed. A duplicate whose list position is at or past the enum's value count is not added and
 * only logs a warning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DigMinigame
{
    [Serializable]
    public class DictionaryOfNeighbouringDirtPiles : Utilities.EditableSerializableDictionary<DigMinigame.eOrientation, List<GameObject>, SideDirtPair>
    {
        public DictionaryOfNeighbouringDirtPiles() {}


        //*********************************************
        // ISerializationCallbackReceiver implementation
        //*********************************************
        public override void OnAfterDeserialize()
        {
            // Empty the dictionary first so ContainsKey sees only keys added in this pass and
            // nothing is left from a previous deserialization.
            this.Clear(); 
            // Number of eOrientation names; the search below casts 0 up to this count minus one to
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
                    // This compares the entry's position in the list with the enum count, not the
                    // dictionary's current size.
                    if (indexKeyPair < enumLengthExclusive)
                    {
                        // KeyValuePair already exists. Pick the first avaiable one in the enum
                        bool isAdded = false;
                        for (int indexEnum = 0; indexEnum < enumLengthExclusive; indexEnum++)
                        {
                            if (!this.ContainsKey((eOrientation)indexEnum))
                            {
                                // Example: if the first two entries both hold the enum's 0 value,
                                // the second is rewritten to value 1, unless 1 is already a key.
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
