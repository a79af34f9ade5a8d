/*
 * Writes the updater program embedded in this library to a target folder, then copies the files
 * needed for a cold update from the library's own folder next to it.
 */
using System.IO;
using System.Reflection;
using NorviVia.UpdateManager.V2.Model;

namespace NorviVia.UpdateManager.V2
{
  public static class UpdateIpc
  {
    /// <summary>
    /// Schreibt das als Ressource eingebettete Updater-Programm nach directory/exeName und kopiert
    /// die Dateien aus UpdateConfig.DependenciesForColdUpdate aus dem Ordner dieser Bibliothek daneben.
    /// </summary>
    public static void ExtractUpdaterFromResource(string directory, string exeName)
    {
      var assembly = Assembly.GetExecutingAssembly();
      // The manifest resource name must match exeName exactly, because the same name is also used
      // for the file written to disk.
      using (var resource = assembly.GetManifestResourceStream(exeName))
      {
        if (resource == null)
        {
          throw new FileNotFoundException("Der UpdateManager ist nicht als Ressource eingebettet.", exeName);
        }

        Directory.CreateDirectory(directory);
        using (var file = File.Create(Path.Combine(directory, exeName)))
        {
          resource.CopyTo(file);
        }
      }

      var libraryFolder = Path.GetDirectoryName(assembly.Location);
      // The list comes from a new UpdateConfig, not from any configuration loaded elsewhere.
      foreach (var dependency in new UpdateConfig().DependenciesForColdUpdate)
      {
        // Existing files are overwritten, and a missing dependency throws after the earlier copies
        // have already been made.
        File.Copy(Path.Combine(libraryFolder, dependency), Path.Combine(directory, dependency), true);
      }
    }
  }
}
