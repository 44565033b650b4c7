namespace ObjectPool {
	/// <summary>
	/// An object held by a pool. Init is called once when the pool creates it, OnAllocate when it
	/// is taken out, OnDeallocate when it is recycled, Destroy when the pool is emptied.
	/// </summary>
	public interface IPoolable {
		void Init(AbstractPool pool);
		void OnAllocate();
		void OnDeallocate();
		void Destroy();
	}
}
