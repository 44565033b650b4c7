/*
 * Reads a version.xml file and exposes the name, sdk_version and version attributes of its root
 * module element as string properties. Load must come first: until it has found a module element,
 * m_ModuleNode is null and every property getter or setter throws ArgumentNullException. Getters
 * return null for a missing attribute, and setters change only attributes that already exist,
 * never adding new ones.
 */
using System;
using System.IO;
using System.Xml;


namespace ObviMex.Metadata
{
  public class VersionXmlFile
  {
    // Private inner types

    private static class Keys
    {
      public static class Attributes
      {
        public const string NAME = "name";
        public const string SDK_VERSION = "sdk_version";
        public const string VERSION = "version";
      }

      public static class Nodes
      {
        public const string DEFINES = "defines";
        public const string DEPENDENCIES = "dependencies";
        public const string MODULE = "module";
        public const string NOTES = "notes";
        public const string SCRIPTING_DEFINE = "scriptingDefine";
      }
    }

    // Private fields

    private XmlNode m_ModuleNode;
    /// <summary>
    /// Each Load replaces this document with a fresh one, so values from a previous file do not
    /// carry over.
    /// </summary>
    private XmlDocument m_Document = new XmlDocument();

    // Public methods

    public string Name
    {
      get
      {
        return GetAttributeValue(this.m_ModuleNode, VersionXmlFile.Keys.Attributes.NAME);
      }
      set
      {
        SetAttributeValue(this.m_ModuleNode, VersionXmlFile.Keys.Attributes.NAME, value);
      }
    }

    public string SdkVersion
    {
      get
      {
        return GetAttributeValue(this.m_ModuleNode, VersionXmlFile.Keys.Attributes.SDK_VERSION);
      }
      set
      {
        SetAttributeValue(this.m_ModuleNode, VersionXmlFile.Keys.Attributes.SDK_VERSION, value);
      }
    }

    public string Version
    {
      get
      {
        return GetAttributeValue(this.m_ModuleNode, VersionXmlFile.Keys.Attributes.VERSION);
      }
      set
      {
        SetAttributeValue(this.m_ModuleNode, VersionXmlFile.Keys.Attributes.VERSION, value);
      }
    }

    public void Load(string filePath)
    {
      // File.Exists also returns false for a null or empty path, so those inputs throw
      // FileNotFoundException as well.
      if (!File.Exists(filePath)) throw new FileNotFoundException();

      this.m_Document = new XmlDocument();
      // With no resolver, loading does not fetch external resources such as a referenced DTD.
      this.m_Document.XmlResolver = null;
      this.m_Document.Load(filePath);
      // The XPath is evaluated from the document node, so it finds the root element only when that
      // element is named module; any other root leaves the node null.
      this.m_ModuleNode = this.m_Document.SelectSingleNode(VersionXmlFile.Keys.Nodes.MODULE);
    }

    // Auxiliary

    private static string GetAttributeValue(XmlNode node, string name)
    {
      string output = null;

      if ((name == null) || (node == null)) throw new ArgumentNullException();
      // Null has already been ruled out above, so this only catches an empty attribute name.
      if (string.IsNullOrEmpty(name)) throw new ArgumentException();

      XmlAttribute attribute = node.Attributes[name];

      if (attribute != null)
      {
        output = attribute.Value;
      }

      return output;
    }

    private static void SetAttributeValue(XmlNode node, string name, string value)
    {
      if ((name == null) || (node == null)) throw new ArgumentNullException();
      if (string.IsNullOrEmpty(name)) throw new ArgumentException();

      XmlAttribute attribute = node.Attributes[name];

      // A missing attribute makes the set a silent no-op rather than creating the attribute.
      if (attribute != null)
      {
        attribute.Value = value;
      }
    }
  }
}
