using System;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// A key and value pair that can be serialized and edited in the inspector.
    /// </summary>
    [Serializable]
    public class SerializableKeyValuePair<TKey, TValue>
    {
        [SerializeField]
        protected TKey m_Key;
        [SerializeField]
        protected TValue m_Value;

        public SerializableKeyValuePair()
        {
        }

        public TKey Key
        {
            get { return m_Key; }
            set { m_Key = value; }
        }

        public TValue Value
        {
            get { return m_Value; }
        }
    }
}
