// The More Apps button's prefabs (the one the settings name, the map's and the cross-promo map's): a button with its icon that keeps to the GUI camera's top left.
using TelraTia.MoreApps;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void RegisterMoreAppsScenes()
    {
        foreach (string path in new[] { "Prefabs/MoreApps/MoreAppsButton", "Prefabs/MoreApps/MoreAppsButtonMainMenu", "Prefabs/MoreApps/MoreAppsButtonCrossPromoMainMenu" })
        {
            Resources.RegisterPrefab(path, MoreAppsBuild.Button);
        }
    }
}

static class MoreAppsBuild
{
    public static GameObject Button()
    {
        GameObject root = Go("MoreApps");
        Add<RepositionToResizeCam>(root, "m_ViewportPosition", new Vector2(0.1f, 0.85f));
        UIButton button = Button<UIButton>("MoreAppsButton", root, 0f, 0f);
        Add<MoreAppsButton>(root, "m_Button", button, "m_IconRenderer", Sprite("Icon", button.gameObject).MeshRenderer);
        return root;
    }
}
