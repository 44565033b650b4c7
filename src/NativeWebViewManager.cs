using UnityEngine;

/// <summary>
/// Opens pages in the device's web view. This platform has none, so a page opens as
/// Application.OpenURL opens it.
/// </summary>
public class NativeWebViewManager : SingletonComponent<NativeWebViewManager>
{
    public static void NativeWebViewShowView(string url)
    {
        Instance.OpenNativeWebView(url);
    }

    public void OpenNativeWebView(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
    }
}
