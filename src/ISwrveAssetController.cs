/*
 * Reports which asset names exist on disk and whether one asset is cached.
 */
using System.Collections.Generic;

public interface ISwrveAssetController 
{
  HashSet<string> GetAssetsOnDisk();
  bool IsAssetInCache(string asset);
}
