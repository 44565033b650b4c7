namespace TelraTia.Utilities.DeepLinks
{
    /// <summary>
    /// A class whose [DeepLink] static methods the <c cref="DeepLinkRegistry">DeepLinkRegistry</c> runs.
    /// </summary>
    public interface IDeepLinkHandler
    {
    }
}
