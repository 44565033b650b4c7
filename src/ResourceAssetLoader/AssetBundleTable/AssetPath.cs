namespace ResourceAssetLoader.AssetBundleTable
{
    /// <summary>
    /// One entry of a loader's table: the key callers ask for and the Resources path of its asset.
    /// </summary>
    [System.Serializable]
    public class AssetPath
    {
        public string key;
        public string path;
    }
}
