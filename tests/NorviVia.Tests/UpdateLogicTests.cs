using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using NorviVia.UpdateManager.V2;
using NorviVia.UpdateManager.V2.ViewModel;
using Xunit;

namespace NorviVia.Tests
{
  public class UpdateLogicTests : IDisposable
  {
    private readonly UpdateTestFolder _folder = new UpdateTestFolder();
    private readonly ServiceHost _service;

    public UpdateLogicTests()
    {
      // Binding port 0 makes the OS choose a free port. The listener is stopped at once, so the
      // service host can open that same port below.
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      var port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      _folder.Config.UpdateServiceUrl = $"http://127.0.0.1:{port}/UpdateService";
      // These credentials equal the folder config's default UpdateCredentials, so requests succeed
      // unless a test changes the config side.
      _service = UpdateService.UpdateService.Host(_folder.Config.UpdateServiceUrl, "user:password", _folder.Releases);
      // The text "old a" marks the application file that no release has touched; tests compare
      // against it after a failed or skipped update.
      File.WriteAllText(Path.Combine(_folder.AppFolder, "a.txt"), "old a");
    }

    public void Dispose()
    {
      _service.Close();
    }

    private UpdateLogic Run()
    {
      var logic = new UpdateLogic(_folder.Config);
      logic.StartUpdate();
      // UpdateCanBeClosed is the end condition for all runs, whether they succeed, are skipped or
      // fail. The caller reads UpdateState afterwards to tell them apart.
      WaitFor(() => logic.UpdateCanBeClosed);
      return logic;
    }

    private static void WaitFor(Func<bool> condition)
    {
      // Polls every 50 ms for up to 60 seconds, then checks the condition once more.
      var watch = Stopwatch.StartNew();
      while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(60))
      {
        Thread.Sleep(50);
      }
      // The failure message is the static UpdateLogic.Instance's Information text, not anything
      // taken from the logic object the caller holds.
      Assert.True(condition(), UpdateLogic.Instance.Information);
    }

    [Fact]
    public void RunInstallsTheNewestRelease()
    {
      _folder.AddRelease("1.0.0.0", new Dictionary<string, string> { { "a.txt", "a 1.0" } });
      _folder.AddRelease("2.1.0.0", new Dictionary<string, string> { { "a.txt", "a 2.1" }, { "App.exe", "application 2.1" } });

      var logic = Run();

      Assert.Equal(UpdateStates.Finished, logic.UpdateState);
      Assert.Equal("a 2.1", _folder.AppFile("a.txt"));
      Assert.Equal("application 2.1", _folder.AppFile("App.exe"));
    }

    [Fact]
    public void NoNewerReleaseLeavesTheStateAtCheckForUpdates()
    {
      // The program's file version has text after its number, as many programs' versions do.
      _folder.Config.ProgrammPathAndFile = _folder.WriteVersionedFile("Versioned.exe", "2.1.0.0 (release)");
      // The release equals the program's version once the suffix is dropped, so nothing is newer
      // and the run stops before any file changes.
      _folder.AddRelease("2.1.0.0", new Dictionary<string, string> { { "a.txt", "a 2.1" } });

      var logic = Run();

      Assert.Equal(UpdateStates.CheckForUpdates, logic.UpdateState);
      Assert.Equal("old a", _folder.AppFile("a.txt"));
    }

    [Fact]
    public void WrongCredentialsEndInErrorWithFilesUntouched()
    {
      _folder.AddRelease("2.1.0.0", new Dictionary<string, string> { { "a.txt", "a 2.1" } });
      // The service compares credentials exactly, so "user:wrong" makes it fault, and the logic
      // ends in Error.
      _folder.Config.UpdateCredentials = "user:wrong";

      var logic = Run();

      Assert.Equal(UpdateStates.Error, logic.UpdateState);
      Assert.Equal("old a", _folder.AppFile("a.txt"));
    }

    [Fact]
    public void AbortWhileWaitingForTheProgramEndsClosedWithFilesUntouched()
    {
      _folder.AddRelease("2.1.0.0", new Dictionary<string, string> { { "a.txt", "a 2.1" } });
      // Naming the test's own process as the program to wait for keeps that program running, so
      // the logic stays in WaitForProgramExit until it is aborted.
      _folder.Config.UpdateProcessName = Process.GetCurrentProcess().ProcessName;
      var logic = new UpdateLogic(_folder.Config);
      logic.StartUpdate();
      WaitFor(() => logic.UpdateState == UpdateStates.WaitForProgramExit);

      logic.Abort(true);
      WaitFor(() => logic.UpdateState == UpdateStates.UpdateManagerClosed);

      Assert.Equal("old a", _folder.AppFile("a.txt"));
      Assert.Equal("application", _folder.AppFile("App.exe"));
    }

    [Fact]
    public void FailureDuringExitProgramRestoresEveryFile()
    {
      // The release's last file lies in a folder where the application has a file, so the cold
      // run fails after a.txt and new.txt are written.
      File.WriteAllText(Path.Combine(_folder.AppFolder, "data"), "data");
      // Afterwards a.txt holds its old text, new.txt is gone and the data file is intact, which
      // shows the rollback covered both the replaced and the newly added files.
      _folder.AddRelease("2.1.0.0", new Dictionary<string, string> { { "a.txt", "a 2.1" }, { "new.txt", "new" }, { "data/x.txt", "x" } });

      var logic = Run();

      Assert.Equal(UpdateStates.Error, logic.UpdateState);
      Assert.Equal("old a", _folder.AppFile("a.txt"));
      Assert.False(File.Exists(Path.Combine(_folder.AppFolder, "new.txt")));
      Assert.Equal("data", _folder.AppFile("data"));
    }
  }
}
