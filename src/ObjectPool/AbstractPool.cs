using System;
using UnityEngine;
using System.Collections.Generic;

namespace ObjectPool {
	/// <summary>
	/// Abstract Pool. Implements core pool methods.
	/// </summary>
	public abstract class AbstractPool {
		// Stores activation code for instance retrieval.
		protected IActivator m_Activator;
		// Stores all objects in pool.
		List<IPoolable> m_Pool;
		// Queue of objects ready for allocation.
		Queue<IPoolable> m_AvailableObjects;
		// Pool objects should be derived from IPoolable.
		protected abstract Type SystemType { get; }

		// Constructor Should not be used by concrete instances.
		// Use it for setting up pool size to ensure
		// only one memory allocation occurs.
		public AbstractPool(int initialSize) {
			// Plain-class activator by default; the template constructor in Pool replaces it
			// before creating any instance.
			m_Activator = new DefaultActivator();
			m_Pool = new List<IPoolable>(initialSize);
			m_AvailableObjects = new Queue<IPoolable>(initialSize);
		}
        public int Size {
            get { return m_Pool.Count; }
        }
		// Retrieves object from queue and allocates it.
		// If pool was not initialized with sufficient objects or objects have not been recycled 
		// a new object will be created. 
		protected IPoolable AquirePoolObject() {
			// Destroy sets m_Pool to null, so a null list means this pool has been destroyed.
			if (m_Pool == null) {
				throw new System.InvalidOperationException("The Pool has been destroyed and you can no longer Aquire objects.");
			}
			// An empty queue grows the pool by one object instead of failing. The warning is
			// logged only in the editor.
			if (m_AvailableObjects.Count == 0) {
				if (Application.isEditor) {
					Debug.LogWarning(m_Activator.CreationWarning);
				}
                CreateInstance();
            }
            IPoolable obj = m_AvailableObjects.Dequeue();
			obj.OnAllocate();
			return obj;
		}

		// Deallocate an object back into the pool queue.

		// You cannot Recycle objects that didn't 
		// originated in the pool.

		/// <param name="obj">The object you would like to recycle.</param>
		public virtual void Recycle(IPoolable obj) {
			if (m_Pool == null) {
				throw new System.InvalidOperationException("The Pool has been destroyed and can no longer Recycle objects.");
			}
			// Contains searches every object the pool ever created, so each recycle costs time in
			// proportion to the pool size.
			if (m_Pool.Contains(obj)) {
				obj.OnDeallocate();
				m_AvailableObjects.Enqueue(obj);
			} else {
				throw new System.InvalidOperationException("Cannot recycle objects into the Pool that did not originate from it.");
			}
		}

		// Destory all objects that have been created by this pool.
		/// <param name="destroyAllocatedObjects">
		/// If this is true objects that are currently allocated will also be destroyed.
		/// </param>
        public void Destroy(bool destroyAllocatedObjects = true) {
            if (destroyAllocatedObjects) {
                for (int i = 0, iMax = m_Pool.Count; i < iMax; i++) {
                    m_Pool[i].Destroy();
                }
            } else {
                // Just cleanup the available objects.
                // This leaves the allocated objects alive.
                while (m_AvailableObjects.Count > 0) {
                    m_AvailableObjects.Dequeue().Destroy();
                }
            }
            // Nulling both collections makes any later Aquire or Recycle throw
            // InvalidOperationException.
            m_Pool = null;
            m_AvailableObjects = null;
        }

        // Activates the Concrete Instance passed in from the SystemType then
        // queues the object as available for allocation.
        protected void CreateInstance() {
            // Init gets the owning pool before the object is listed and queued, so every pooled
            // object knows its pool from the start.
            IPoolable obj = m_Activator.CreateInstance(SystemType);
            obj.Init(this);
            m_Pool.Add(obj);
            m_AvailableObjects.Enqueue(obj);
        }
    }
}
