using System;

namespace ObjectPool {
	/// <summary>
	/// Default Activator. Implements standard activation for a non MonoBehaviour class. 
	/// </summary>
	public class DefaultActivator : IActivator {
		public string CreationWarning {
			get {
				return "A Pool was out of available objects. A new object has been created.";
			}
		}

		public IPoolable CreateInstance(Type type) {
			// Passing true lets a non-public parameterless constructor be used.
			return (IPoolable) Activator.CreateInstance(type, true);
		}
	}
}
