/*
 * Appends one time-stamped line per log call to UpdateManager.log in the given folder, opening and
 * closing the file each time; the lock keeps concurrent calls on one logger from interleaving.
 */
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
    private readonly string _logFile;

    public FileLogger(string logFolder)
    {
      this._logFile = Path.Combine(logFolder, "UpdateManager.log");
    }

    public void Error(Exception error, UpdateStates errorState, string errorMsg = null)
    {
      this.Write($"FEHLER im Status {errorState}: {errorMsg ?? error.Message}{Environment.NewLine}{error}");
    }

    public void Info(string infoMsg, params object[] args)
    {
      // Without arguments the message is written as is, so braces in it are not taken as format
      // placeholders.
      this.Write(args.Length == 0 ? infoMsg : string.Format(infoMsg, args));
    }

    private void Write(string entry)
    {
      lock (this._lock)
      {
        File.AppendAllText(this._logFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {entry}{Environment.NewLine}");
      }
    }
  }
}
