using System.Collections.Generic;
using ResourceAssetLoader.AssetBundleTable;
using UnityEngine;

namespace ResourceAssetLoader
{
    /// <summary>
    /// Loads the assets named in its table from Resources by key. A key missing from the table, or
    /// whose path holds no asset, gives null and a warning.
    /// </summary>
    public class Loader : MonoBehaviour
    {
        public List<AssetPath> m_AssetPathList = new List<AssetPath>();

        /// <summary>
        /// Instantiates the key's prefab under parent, keeping the prefab's local values except
        /// those asked to be reset.
        /// </summary>
        public GameObject LoadAndAssignAssetAsChildren(string key, Transform parent, bool resetLocalPosition = false, bool resetLocalRotation = false, bool resetLocalScale = false)
        {
            GameObject prefab = GetAsset<GameObject>(key);

            if (prefab == null)
            {
                return null;
            }

            GameObject instance = Instantiate(prefab, parent, false);
            instance.name = prefab.name;

            if (resetLocalPosition)
            {
                instance.transform.localPosition = Vector3.zero;
            }

            if (resetLocalRotation)
            {
                instance.transform.localRotation = Quaternion.identity;
            }

            if (resetLocalScale)
            {
                instance.transform.localScale = Vector3.one;
            }

            return instance;
        }

        public T GetAsset<T>(string key) where T : Object
        {
            AssetPath assetPath = m_AssetPathList.Find(entry => entry.key == key);
            T asset = (assetPath != null) ? Resources.Load<T>(assetPath.path) : null;

            if (asset == null)
            {
                Debug.LogWarning("Loader " + name + " has no " + typeof(T).Name + " for the key " + key);
            }

            return asset;
        }
    }
}
