using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Dictionary edited in the inspector as a list of pairs; the list is the serialized data and
    /// OnAfterDeserialize rebuilds the dictionary from it.
    /// </summary>
    [Serializable]
    public class EditableSerializableDictionary<TKey, TValue, TPair> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
        where TPair : SerializableKeyValuePair<TKey, TValue>
    {
        [SerializeField]
        protected List<TPair> m_KeyValuePairList = new List<TPair>();

        public virtual void OnBeforeSerialize()
        {
        }

        /// <summary>
        /// The first pair of each key is kept.
        /// </summary>
        public virtual void OnAfterDeserialize()
        {
            Clear();

            foreach (TPair pair in m_KeyValuePairList)
            {
                if (!ContainsKey(pair.Key))
                {
                    Add(pair.Key, pair.Value);
                }
            }
        }
    }
}
