using System;

namespace ObjectPool {
	/// <summary>
	/// Creates the objects of a pool.
	/// </summary>
	public interface IActivator {
		string CreationWarning { get; }
		IPoolable CreateInstance(Type type);
	}
}
