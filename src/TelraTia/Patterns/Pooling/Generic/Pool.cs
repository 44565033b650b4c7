using System;
using System.Collections.Generic;

namespace TelraTia.Patterns.Pooling.Generic
{
    /// <summary>
    /// Pool of reusable items. Get takes a released item, or makes a new one with the factory when
    /// none is left; Release puts an item back and then tells onRelease.
    /// </summary>
    public class Pool<T>
    {
        private Stack<T> m_Available = new Stack<T>();
        private Func<T> m_FactoryFunction;
        private Action<T> m_OnRelease;

        public Pool(Func<T> factoryFunction, Action<T> onRelease = null)
        {
            m_FactoryFunction = factoryFunction;
            m_OnRelease = onRelease;
        }

        /// <summary>
        /// Makes count new items and releases each into the pool.
        /// </summary>
        public void Fill(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Release(m_FactoryFunction());
            }
        }

        public T Get()
        {
            return (m_Available.Count > 0) ? m_Available.Pop() : m_FactoryFunction();
        }

        public void Release(T item)
        {
            m_Available.Push(item);

            if (m_OnRelease != null)
            {
                m_OnRelease(item);
            }
        }
    }
}
