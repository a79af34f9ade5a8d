/*
 * Builds a separate test layout under the temp folder for each instance: an app folder seeded with
 * App.exe, a releases folder of zips named by version, and an UpdateConfig that points at both,
 * plus temp and backup folders under the same root. Tests add releases, read application files
 * back, write assemblies that carry a chosen file version, and serialize configs for the update
 * manager to load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using NorviVia.UpdateManager.V2.Model;

namespace NorviVia.Tests
{
  /// <summary>
  /// An application folder, a releases folder and the update configuration for them, under a fresh temp folder.
  /// </summary>
  public class UpdateTestFolder
  {
    public UpdateTestFolder()
    {
      // A new GUID for each instance keeps one test's files out of another's.
      Root = Path.Combine(Path.GetTempPath(), "NorviVia.Tests", Guid.NewGuid().ToString());
      AppFolder = Path.Combine(Root, "app");
      Releases = Path.Combine(Root, "releases");
      Directory.CreateDirectory(AppFolder);
      Directory.CreateDirectory(Releases);
      // App.exe is plain text. Its content "application" shows whether an update replaced the
      // program file.
      File.WriteAllText(Path.Combine(AppFolder, "App.exe"), "application");
      // The credentials here equal the ones UpdateLogicTests hosts its service with.
      Config = new UpdateConfig
      {
        ProgrammPathAndFile = Path.Combine(AppFolder, "App.exe"),
        ResourceFolder = Releases,
        UpdateCredentials = "user:password",
        TempFolder = Path.Combine(Root, "temp"),
        BackupFolder = Path.Combine(Root, "backup")
      };
    }

    public string Root { get; private set; }

    public string AppFolder { get; private set; }

    public string Releases { get; private set; }

    public UpdateConfig Config { get; private set; }

    public string AppFile(string relativePath)
    {
      return File.ReadAllText(Path.Combine(AppFolder, relativePath));
    }

    public void AddRelease(string version, Dictionary<string, string> files)
    {
      // The zip's name is the version followed by .zip, which lets the service parse it as a
      // version and lets "{version}.zip" find it. An entry key such as "data/x.txt" stands for a
      // file in a subfolder.
      using (var zip = ZipFile.Open(Path.Combine(Releases, version + ".zip"), ZipArchiveMode.Create))
      {
        foreach (var file in files)
        {
          // In Create mode only one entry can be open at a time, so each writer is disposed before
          // the next entry starts.
          using (var writer = new StreamWriter(zip.CreateEntry(file.Key).Open()))
          {
            writer.Write(file.Value);
          }
        }
      }
    }

    /// <summary>
    /// Writes an assembly with the given file version into the application folder and returns its path.
    /// </summary>
    public string WriteVersionedFile(string fileName, string fileVersion)
    {
      var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(Path.GetFileNameWithoutExtension(fileName)), AssemblyBuilderAccess.Save, AppFolder);
      // The version info resource built next is what FileVersionInfo reads, so the whole string,
      // including any text after the number, becomes the file version.
      builder.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { fileVersion }));
      builder.DefineVersionInfoResource();
      // Save needs a module with this file name.
      builder.DefineDynamicModule(fileName);
      builder.Save(fileName);
      return Path.Combine(AppFolder, fileName);
    }

    public static void WriteConfig(UpdateConfig config, string path)
    {
      // The target folder, such as the product folder under CommonApplicationData, may not exist
      // yet.
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      using (var stream = File.Create(path))
      {
        new DataContractSerializer(typeof(UpdateConfig)).WriteObject(stream, config);
      }
    }
  }
}
