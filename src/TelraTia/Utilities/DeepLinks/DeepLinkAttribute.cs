using System;

namespace TelraTia.Utilities.DeepLinks
{
    /// <summary>
    /// Marks a static method of an <c cref="IDeepLinkHandler">IDeepLinkHandler</c> as the handler of a link.
    /// The link's path segments are the method's arguments; with passesPath the whole path is one string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class DeepLinkAttribute : Attribute
    {
        private string m_Link;
        private bool m_PassesPath;

        public DeepLinkAttribute(string link, bool passesPath = false)
        {
            m_Link = link;
            m_PassesPath = passesPath;
        }

        public string Link
        {
            get { return m_Link; }
        }

        public bool PassesPath
        {
            get { return m_PassesPath; }
        }
    }
}
