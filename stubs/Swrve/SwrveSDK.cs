// Stand-in for the Swrve SDK's resource manager side: no server, so the resources are only those put in UserResources; named events are printed.
using System.Collections.Generic;
using System.Linq;

namespace Swrve.ResourceManager
{
	public class SwrveSDK
	{
		public bool Initialised { get; private set; }

		public SwrveResourceManager ResourceManager { get; } = new SwrveResourceManager();

		internal void Init()
		{
			Initialised = true;
			SdkCallbacks.Log("Swrve", "initialised");
		}

		public void NamedEvent(string name, Dictionary<string, string> payload = null)
		{
			SdkCallbacks.Log("Swrve", "NamedEvent " + name + (payload == null ? "" : " {" + string.Join(", ", payload.Select(p => p.Key + ": " + p.Value)) + "}"));
		}
	}

	public class SwrveResourceManager
	{
		public readonly Dictionary<string, SwrveResource> UserResources = new Dictionary<string, SwrveResource>();

		public SwrveResource GetResource(string resourceId)
		{
			return resourceId != null && UserResources.TryGetValue(resourceId, out SwrveResource resource) ? resource : null;
		}
	}

	public class SwrveResource
	{
		public readonly Dictionary<string, string> Attributes;

		public SwrveResource(Dictionary<string, string> attributes)
		{
			Attributes = attributes;
		}
	}
}
