/*
 * Unit tests for the parts of the update manager: the version, content and existence conditions,
 * ZipFileUpdateTask's prepare, warm and cold execute and rollback steps, reading the configuration
 * from CommonApplicationData, and starting the updater process. The task tests build an
 * UpdateLogic on an UpdateTestFolder's config before they use a task. The process tests use
 * WriteUpdateXml to put update.xml beside the library, which points UpdateProcessHelper at that
 * folder's config.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using NorviVia.UpdateManager.V2;
using NorviVia.UpdateManager.V2.Base.Conditions;
using NorviVia.UpdateManager.V2.Base.Service;
using NorviVia.UpdateManager.V2.Base.Sources;
using NorviVia.UpdateManager.V2.Base.Tasks;
using NorviVia.UpdateManager.V2.Exceptions;
using NorviVia.UpdateManager.V2.Infrastructure;
using NorviVia.UpdateManager.V2.Model;
using Xunit;

namespace NorviVia.Tests
{
  public class UpdateManagerTests
  {
    /// <summary>
    /// The conditions check LibraryFile in this folder, and WriteUpdateXml writes update.xml into
    /// it, so every test that calls WriteUpdateXml overwrites the same file.
    /// </summary>
    private static readonly string LibraryFolder = Path.GetDirectoryName(typeof(UpdateLogic).Assembly.Location);
    private const string LibraryFile = "NorviVia.UpdateManager.V2.dll";

    [Fact]
    public void AssemblyVersionConditionComparesTheAssemblyVersion()
    {
      var condition = new AssemblyVersionCondition { AssemblyPath = LibraryFolder, AssemblyName = LibraryFile, Version = "2.0", ComparisonType = "below" };
      Assert.True(condition.Check());
      condition.ComparisonType = "above";
      Assert.False(condition.Check());
      condition.Version = "1.0.0.0";
      condition.ComparisonType = "is";
      Assert.True(condition.Check());
    }

    [Fact]
    public void FileVersionConditionComparesTheFileVersion()
    {
      // The library's file version has to be below 2.0 for these two checks to pass.
      var condition = new FileVersionCondition { FilePath = LibraryFolder, FileName = LibraryFile, Version = "2.0", ComparisonType = "below" };
      Assert.True(condition.Check());
      condition.ComparisonType = "above";
      Assert.False(condition.Check());

      // A file version with text after its number, as many programs' versions do.
      var folder = new UpdateTestFolder();
      condition.FilePath = folder.AppFolder;
      condition.FileName = Path.GetFileName(folder.WriteVersionedFile("Versioned.dll", "1.2.3.4 (release)"));
      condition.Version = "1.2.3.4";
      condition.ComparisonType = "is";
      Assert.True(condition.Check());
    }

    [Fact]
    public void FileContainsConditionComparesTextAndVersions()
    {
      var folder = new UpdateTestFolder().AppFolder;
      File.WriteAllText(Path.Combine(folder, "version.txt"), "1.2");
      // The file holds "1.2". The "text" check matches Contains "1.2" and fails for "3.0". As
      // versions, 1.2 is below 3.0 and not above it. With no comparison type, "1.2" still matches.
      var condition = new FileContainsCondition { FilePath = folder, FileName = "version.txt", Contains = "1.2", ComparisonType = "text" };
      Assert.True(condition.Check());
      condition.Contains = "3.0";
      Assert.False(condition.Check());
      condition.ComparisonType = "version below";
      Assert.True(condition.Check());
      condition.ComparisonType = "version above";
      Assert.False(condition.Check());
      condition.ComparisonType = null;
      condition.Contains = "1.2";
      Assert.True(condition.Check());
    }

    [Fact]
    public void FileExistsConditionHoldsForAnExistingFileUnlessInverted()
    {
      // This condition reads AssemblyPath and AssemblyName. InvertResult flips the outcome, so
      // once it is set a missing file gives true.
      var condition = new FileExistsCondition { AssemblyPath = LibraryFolder, AssemblyName = LibraryFile };
      Assert.True(condition.Check());
      condition.InvertResult = true;
      Assert.False(condition.Check());
      condition.AssemblyName = "missing.dll";
      Assert.True(condition.Check());
    }

    [Fact]
    public void ZipFileUpdateTaskReplacesFilesOnColdRunAndRollsBack()
    {
      var folder = new UpdateTestFolder();
      File.WriteAllText(Path.Combine(folder.AppFolder, "a.txt"), "old a");
      folder.AddRelease("2.0.0.0", new Dictionary<string, string> { { "a.txt", "new a" }, { "sub/b.txt", "new b" } });
      // The UpdateLogic object is not kept, but it is built from this config before the task is
      // prepared, as in PrepareFailsWhenTheSourceHasNoSuchFile.
      new UpdateLogic(folder.Config);
      var task = new ZipFileUpdateTask { DownloadUrl = "{version}.zip" };

      task.Prepare(new UpdateSource(new UpdateInfo { Version = "2.0.0.0" }, folder.Releases));
      // The warm run, Execute(false), reports RequiresAppRestart and changes no file; that status
      // is stored on the task. The cold run, Execute(true), then writes the files and creates sub.
      // Rollback restores "old a" and removes the added sub/b.txt.
      task.ExecutionStatus = task.Execute(false);

      Assert.Equal(TaskExecutionStatus.RequiresAppRestart, task.ExecutionStatus);
      Assert.Equal("old a", folder.AppFile("a.txt"));
      Assert.False(File.Exists(Path.Combine(folder.AppFolder, "sub", "b.txt")));

      Assert.Equal(TaskExecutionStatus.Successful, task.Execute(true));
      Assert.Equal("new a", folder.AppFile("a.txt"));
      Assert.Equal("new b", folder.AppFile(Path.Combine("sub", "b.txt")));

      Assert.True(task.Rollback());
      Assert.Equal("old a", folder.AppFile("a.txt"));
      Assert.False(File.Exists(Path.Combine(folder.AppFolder, "sub", "b.txt")));
    }

    [Fact]
    public void PrepareFailsWhenTheSourceHasNoSuchFile()
    {
      var folder = new UpdateTestFolder();
      new UpdateLogic(folder.Config);
      var task = new ZipFileUpdateTask { DownloadUrl = "{version}.zip" };

      // Releases holds no 9.0.0.0.zip, so Prepare throws UpdateException.
      Assert.Throws<UpdateException>(() => task.Prepare(new UpdateSource(new UpdateInfo { Version = "9.0.0.0" }, folder.Releases)));
    }

    [Fact]
    public void ConfigurationIsReadFromCommonAppDataWithTheProxyPasswordEncrypted()
    {
      var product = typeof(UpdateProcessHelper).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
      // The config sits in a folder named after the assembly's product under
      // CommonApplicationData. The local config's {UpdateManagerCommonAppData} placeholder is
      // expected to resolve to that same folder.
      var configFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), product, "UpdateConfig_Test.xml");
      UpdateTestFolder.WriteConfig(new UpdateConfig { ResourceFolder = "releases", ProxyUsername = "proxyUser", ProxyPassword = "secret", UpdateProcessName = "MyApp", UpdateExecutableName = "Updater.exe" }, configFile);
      var localConfig = Serialization.Deserialize<LocalUpdateConfig>(
        "<Update xmlns=\"UpdateManager.Local\"><UpdateConfigFilename>{UpdateManagerCommonAppData}/UpdateConfig_Test.xml</UpdateConfigFilename></Update>");
      try
      {
        // The asserts after this require that reading leaves ProxyPasswordSecured unlike the plain
        // password, with no "secret" in the file on disk, and that Decrypt gives "secret" back.
        var config = UpdateProcessHelper.GetUpdateConfigFromLocalConfig(localConfig);

        Assert.Equal("releases", config.ResourceFolder);
        Assert.Equal("proxyUser", config.ProxyUsername);
        Assert.Equal("MyApp", config.UpdateProcessName);
        Assert.Equal("Updater.exe", config.UpdateExecutableName);
        Assert.NotEqual("secret", config.ProxyPasswordSecured);
        Assert.DoesNotContain("secret", File.ReadAllText(configFile));
        Assert.Equal("secret", UpdateProcessHelper.Decrypt(config.ProxyPasswordSecured));
      }
      finally
      {
        // The file lives in a folder shared by the whole machine, not in a temp test folder, so it
        // is deleted even when an assert fails.
        File.Delete(configFile);
      }
    }

    [Fact]
    public void StartUpdateManagerProcessRefusesWhenAutomaticUpdatesAreOff()
    {
      var folder = new UpdateTestFolder();
      folder.Config.NoAutomaticUpdates = true;
      WriteUpdateXml(folder);

      // With NoAutomaticUpdates set in the config that update.xml points to, starting the updater
      // throws UpdateException.
      Assert.Throws<UpdateException>(() => UpdateProcessHelper.StartUpdateManagerProcess(true, false, false));
    }

    [Fact]
    public void StartUpdateManagerProcessWritesTheUpdaterBesideUpdateXmlAndStartsIt()
    {
      WriteUpdateXml(new UpdateTestFolder());
      // The temp directories are listed before the start call, so the folder it creates can be
      // found as the only new one that contains UpdateManager.v2.exe.
      var before = Directory.GetDirectories(Path.GetTempPath());

      UpdateProcessHelper.StartUpdateManagerProcess(true, false, false);

      var updaterFolder = Directory.GetDirectories(Path.GetTempPath()).Except(before)
        .Single(folder => File.Exists(Path.Combine(folder, "UpdateManager.v2.exe")));
      Assert.Equal("UpdateManager.v2", AssemblyName.GetAssemblyName(Path.Combine(updaterFolder, "UpdateManager.v2.exe")).Name);
      Assert.Equal(typeof(UpdateProcessHelper).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product,
        FileVersionInfo.GetVersionInfo(Path.Combine(updaterFolder, "UpdateManager.v2.exe")).ProductName);
      // The update.xml beside the updater must be an exact copy of the one beside the library.
      Assert.Equal(File.ReadAllText(Path.Combine(LibraryFolder, "update.xml")), File.ReadAllText(Path.Combine(updaterFolder, "update.xml")));
    }

    internal static void WriteUpdateXml(UpdateTestFolder folder)
    {
      // The config is written as Root/UpdateConfig.xml, and update.xml beside the library holds
      // that absolute path. UpdateProcessHelper is called without a path and still finds the
      // config.
      var configFile = Path.Combine(folder.Root, "UpdateConfig.xml");
      UpdateTestFolder.WriteConfig(folder.Config, configFile);
      File.WriteAllText(Path.Combine(LibraryFolder, "update.xml"),
        $"<Update xmlns=\"UpdateManager.Local\"><UpdateConfigFilename>{configFile}</UpdateConfigFilename></Update>");
    }
  }
}
