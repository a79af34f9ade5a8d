using System;
using System.IO;
using NorviVia.UpdateManager.V2.ViewModel;

namespace NorviVia.UpdateManager.V2.Infrastructure
{
  /// <summary>
  /// Schreibt jeden Eintrag mit seiner Uhrzeit in die Logdatei im angegebenen Ordner.
  /// </summary>
  public class FileLogger : ILogger
  {
    private readonly object _lock = new object();

    public FileLogger(string logFolder)
    {
      this.LogFile = Path.Combine(logFolder, "UpdateManager.log");
    }

    public string LogFile { get; private set; }

    public void Error(Exception error, UpdateStates errorState, string errorMsg = null)
    {
      this.Write($"FEHLER im Status {errorState}: {errorMsg ?? error.Message}{Environment.NewLine}{error}");
    }

    public void Info(string infoMsg, params object[] args)
    {
      this.Write(args.Length == 0 ? infoMsg : string.Format(infoMsg, args));
    }

    private void Write(string entry)
    {
      lock (this._lock)
      {
        File.AppendAllText(this.LogFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {entry}{Environment.NewLine}");
      }
    }
  }
}
