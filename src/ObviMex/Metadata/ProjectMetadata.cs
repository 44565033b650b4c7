/*
 * Keeps the metadata of every external module in this singleton asset, which loads from Resources
 * at "Metadata/ProjectMetadata". Refresh scans for every version.xml below the ExternalModules
 * folder at any depth, loads each file through VersionXmlFile, turns its name and version into a
 * ModuleMetadata, and replaces the stored array with the result. GetModuleMetadata searches that
 * stored array, so a module added on disk is found only after Refresh has run.
 */
using System;
using System.IO;

using UnityEngine;

using File = System.IO.File;


namespace ObviMex.Metadata
{
  /// <summary>
  /// Metadata for all modules used by the project.
  /// </summary>
  [CreateAssetMenu(fileName = "ProjectMetadata", menuName = "ScriptableObjects/Metadata/Project Metadata")]
  [TelraTia.ResourcePath("Metadata/ProjectMetadata")]
  public class ProjectMetadata : TelraTia.ScriptableSingleton<ProjectMetadata>
  {
    // Fields

    [SerializeField]
    [Tooltip("Metadata for all modules used by the project.")]
    private ModuleMetadata[] m_ModulesMetadata;

    // Properties

    private static string ExternalModulesPath
    {
      get
      {
        // Application.dataPath is the project's Assets folder when running in the editor.
        return Path.Combine(Application.dataPath, "ExternalModules"); //Includes all plugins with arbitrary directory depth.
      }
    }

    // Public methods

    public ModuleMetadata GetModuleMetadata(string name)
    {
      ModuleMetadata output = null;

      if (name == null) throw new ArgumentNullException();

      for (int i = 0; i < this.m_ModulesMetadata.Length; i++)
      {
        ModuleMetadata metadata = this.m_ModulesMetadata[i];

        // Names match case-insensitively, null entries are skipped, and the first match wins; with
        // no match the method returns null.
        if ((metadata != null) && (name.Equals(metadata.Name, StringComparison.OrdinalIgnoreCase)))
        {
          output = metadata;

          break;
        }
      }

      return output;
    }

    [ContextMenu("Refresh")]
    public void Refresh()
    {
      this.m_ModulesMetadata = ProjectMetadata.GetModulesMetadata();
    }

    // Auxiliary

    private static string[] FindFilePaths(string path, string pattern)
    {
      string[] filePaths = null;

      if ((pattern == null) || (path == null)) throw new ArgumentNullException();

      DirectoryInfo directoryInfo = new DirectoryInfo(path);
      // AllDirectories makes the search recursive; a missing ExternalModules folder makes GetFiles
      // throw rather than return an empty array.
      FileInfo[] fileInfos = directoryInfo.GetFiles(pattern, SearchOption.AllDirectories);

      filePaths = Array.ConvertAll(fileInfos, (file) => file.FullName);

      return filePaths;
    }

    private static ModuleMetadata GetMetadata(VersionXmlFile file)
    {
      ModuleMetadata metadata = null;

      if (file == null) throw new ArgumentNullException();

      string name = file.Name;
      // A version.xml without a version attribute yields null here, which Parse rejects with
      // ArgumentNullException and which aborts the whole Refresh.
      SerializableVersion adapterVersion = SerializableVersion.Parse(file.Version);

      metadata = new ModuleMetadata
        (
          name: name,
          version: adapterVersion
        );
      return metadata;
    }

    private static ModuleMetadata[] GetModulesMetadata()
    {
      // The array keeps the file system's enumeration order, and a lookup by name returns the
      // first of any duplicates.
      string[] modulesPaths = FindFilePaths(ProjectMetadata.ExternalModulesPath, "version.xml");
      int modulesCount = modulesPaths.Length;
      ModuleMetadata[] modulesMetadata = new ModuleMetadata[modulesCount];

      for (int i = 0; i < modulesCount; i++)
      {
        VersionXmlFile versionXmlFile = new VersionXmlFile();
        string modulePath = modulesPaths[i];

        versionXmlFile.Load(modulePath);

        ModuleMetadata metadata = ProjectMetadata.GetMetadata(versionXmlFile);

        modulesMetadata[i] = metadata;
      }

      return modulesMetadata;
    }
  }
}
