using System;
using UnityEngine;

namespace ObjectPool {
	/// <summary>
	/// Unity Activator. Implements custom activation for MonoBehaviour derived classes. 
	/// </summary>
	public class UnityActivator : IActivator {
		// Template and parent used for new instances.
		GameObject m_Template;
		Transform m_PoolContainer;

		// sets up template and parent for instances.
		public UnityActivator(GameObject template, Transform poolContainer) {
			m_Template = template;
			m_PoolContainer = poolContainer;
		}

		public string CreationWarning {
			get {
				return  string.Format("{0} was out of available {1} objects. A new object has been created for the pool.",
					m_PoolContainer.name, m_Template.name);
			}
		}
		// Creates new instance of type provided. Should be a derivative of MonoBehaviour. 
		public IPoolable CreateInstance(Type type) {
			// GetComponent gives null if the clone lacks a component of this type. Pool's template
			// constructor checks the template for it beforehand.
			Component unityComponent = GameObject.Instantiate(m_Template).GetComponent(type);
			unityComponent.transform.SetParent(m_PoolContainer);
			// New instances start at the container's origin, the same spot recycled objects return
			// to.
			unityComponent.transform.localPosition = Vector3.zero;
			return (IPoolable)unityComponent;
		}
	}
}
