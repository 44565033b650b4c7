using System.Collections.Generic;

namespace Landano.Advertisements.Services
{
	/// <summary>
	/// A static class for keeping track of advertisement requests
	/// </summary>
	public static class AdRequestQueue
	{	
		/// <summary>
		/// Static, so one queue is shared by every caller for the life of the app, and requests
		/// come out in the order they were added.
		/// </summary>
		private static Queue<AdRequest> m_RequestQueue = new Queue<AdRequest>();

		/// <summary>
		/// Add a request to the queue
		/// </summary>
		public static void Add( AdRequest request )
		{
			m_RequestQueue.Enqueue( request );
		}

		/// <summary>
		/// Dequeues a request from the queue
		/// </summary>
		public static AdRequest Get()
		{
			AdRequest request = null;

			// An empty queue returns null instead of throwing, so callers must check for null.
			if( m_RequestQueue.Count > 0 )
			{
				request = m_RequestQueue.Dequeue();
			}

			return request;
		}
	}
}
