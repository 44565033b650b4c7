using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

namespace TelraTia.PackDefinitionModule
{
	public static class LockableItem
	{
		/// <summary>
		/// A free or default pack is unlocked; any other only once its store product is purchased.
		/// </summary>
		public static bool IsPackUnlocked(string packName)
		{
			if (Singleton<PackDefinition>.Instance.IsPackFree(packName))
			{
				return true;
			}

			StoreProduct product = SingletonComponent<Store>.Instance.GetProduct(packName);
			return product != null && product.IsPurchased;
		}
	}
}
