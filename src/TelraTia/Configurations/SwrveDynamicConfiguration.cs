using TelraTia.JsonUtilities;

namespace TelraTia.Configurations
{
	/// <summary>
	/// A configuration whose values Swrve may override with the resource of the same key; Swrve's
	/// later resource refreshes are laid over it too, raising Updated when they change anything.
	/// </summary>
	public abstract class SwrveDynamicConfiguration : DynamicConfiguration
	{
		private bool m_IsListeningToSwrve;

		protected override bool ApplyRemoteValues(JSONFile jsonFile)
		{
			if (!m_IsListeningToSwrve)
			{
				m_IsListeningToSwrve = true;
				SwrveComponent.ResourcesUpdatedCallback += OnSwrveResourcesUpdated;
			}
			return jsonFile.UpdateFromSwrve();
		}

		protected virtual void OnDestroy()
		{
			SwrveComponent.ResourcesUpdatedCallback -= OnSwrveResourcesUpdated;
		}

		private void OnSwrveResourcesUpdated()
		{
			if (JsonFile != null && JsonFile.UpdateFromSwrve())
			{
				LoadFromJsonFile(JsonFile);
				SaveCache();
				RaiseUpdated();
			}
		}
	}
}
