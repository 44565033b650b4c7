using System;
using UnityEngine;

namespace ObjectPool {
	/// <summary>
	/// Pool. Pools allow for the undling of allocation and deallocation of objects 
	/// to and from the heap. You can have as many pool instances in your application as you would like.  
	/// Omitting the Object generic type will result in the use of Object as the object pool type.
	/// You should not have a pool where the generic type is Object as it defeats the benefit of the pool. Always
	/// give your pool exactly what it needs to pool. 
	/// </summary>
	public class Pool<T> : AbstractPool where T : IPoolable {
        Transform m_PoolContainer;

        // empty constructor with initialSize default to 0.

        // If you use this constructor you cannot pool objects that
        // derive from MonoBehaviours and Components as it requires
        // a template GameObject. 
        public Pool() : this(0) { }

        // Constructor requires an initialSize for pool and the type of T.
        // You cannot pool MonoBehaviours or Components if you use
        // this constructor as it does not setup the necessary template
        // metadata in order to prefab your objects.

        /// <param name="initialSize">Initial size of the pool. 
        ///	Pool size can grow dynamically. This constructor setups the only memory allocation.
        /// If you would like to preallocate the set object sizes. Warning pre allocation size too big 
        /// and you will see warning in log indication your pool was out of objects.
        /// T type to be pooled..</param>
        public Pool(int initialSize) : base(initialSize) {
            // Without a template, DefaultActivator cannot create components, so MonoBehaviour
            // types are refused here.
            if(typeof(MonoBehaviour).IsAssignableFrom(typeof(T))) {
                throw new System.ArgumentException(string.Format("Type {0} cannot derive from MonoBehaviour without providing a template. Use " +
                    "Pool(int initialSize, UnityEngine.GameObject template)",typeof(T).ToString()));
            }
            // A negative size counts as zero. For example, -3 creates no instances, and the first
            // Aquire creates one instead.
            initialSize = (initialSize < 0) ? 0 : initialSize;
            for(int i = 0; i < initialSize; i++) {
                CreateInstance();
            }
        }
        // Constructor requires an initialSize for pool and the type of T. You can optionally pass in a custom container for your pooled objects.
        // This only works for derivatives of MonoBehaviours and Components. Trying to pass a template for non
        // MonoBehaviour derivatives will result in errors.

        /// <param name="initialSize">Initial size of the pool. 
        ///	Pool size can grow dynamically. This constructor setups the only memory allocation.
        /// If you would like to preallocate the set object sizes. Warning pre allocation size too big 
        /// and you will see warning in log indication your pool was out of objects.
        /// T type to be pooled..</param>
        /// <param name="template">Object you would like to base your instances off of.</param>
        /// <param name="poolContainer">Parent object for all instances in the pool. 
		/// If you don't set one the pool will create one for you based on the templates name.</param>
		public Pool (int initialSize, GameObject template, Transform poolContainer = null) : base(initialSize) {
            if (!typeof(MonoBehaviour).IsAssignableFrom(typeof(T))) {
                throw new System.ArgumentException(string.Format("Type {0} does not derive from MonoBehaviour. In order to Pool GameObjects " +
                    "T should be a MonoBehaviour derivative.", typeof(T).ToString()));
            }

            if (template == null) {
                throw new System.ArgumentNullException("Template is null.");
            }

			// Checked once here so that every clone made by UnityActivator has the requested
			// component.
			if (template.GetComponent(SystemType) == null) {
				throw new System.ArgumentException(string.Format("Template {0} does not have a Component of type {1}.", template.name, typeof(T).FullName));
			}

            initialSize = (initialSize < 0) ? 0 : initialSize;
            // The container and activator must be set before the prefill loop. Otherwise
            // CreateInstance would use the DefaultActivator set by the base constructor.
            m_PoolContainer = poolContainer != null ? poolContainer : CreatePoolContainer(template.name);
            m_Activator = new UnityActivator(template, m_PoolContainer);

			for (int i = 0; i < initialSize; i++) {
				CreateInstance();
			}
		}
		protected override System.Type SystemType{
			get { return typeof (T); }
		}
		public T Aquire() {
			T poolObject = (T)AquirePoolObject();
			// Allocated components are detached from the pool container and moved to the scene
			// root.
			if (poolObject is Component) {
				(poolObject as Component).gameObject.transform.SetParent(null);
			}
			return poolObject;
		}

        /// <param name="obj">Object you would like to recycle.</param>
        public override void Recycle(IPoolable obj) {
            // The base call throws for objects from elsewhere before any reparenting happens.
            base.Recycle(obj);
            if (obj is Component) {
                (obj as Component).gameObject.transform.SetParent(m_PoolContainer);
                (obj as Component).gameObject.transform.localPosition = Vector3.zero;
            }
		}

		private Transform CreatePoolContainer(string templateName) {
			Transform poolContainer = new GameObject(templateName + "_PoolContainer").transform;
			// The container sits at x = -9999, so idle children at local zero are kept far from
			// the scene origin.
			poolContainer.position = new Vector3(-9999f, 0f, 0f);
			return poolContainer;
		}
	}
}
