/*
 * Unpacks an update archive to disk and turns each extracted file into a FileUpdateTask that
 * points at the unpacked copy, so the task can later copy it into the application folder. Progress
 * is reported once per file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using NorviVia.UpdateManager.V2.Base;
using NorviVia.UpdateManager.V2.Base.Tasks;

namespace NorviVia.UpdateManager.V2.Infrastructure
{
  public class ZipFileHelper
  {
    private readonly string _zipFile;

    public ZipFileHelper(string zipFile)
    {
      this._zipFile = zipFile;
    }

    /// <summary>
    /// Entpackt alle Einträge nach extractLocation und liefert für jede Datei einen FileUpdateTask,
    /// dessen LocalPath der Pfad des Eintrags unterhalb von localPath ist.
    /// </summary>
    public List<FileUpdateTask> ExtractToDirectory(string extractLocation, string localPath, Action<UpdateProgressInfo> onProgress)
    {
      var fileUpdates = new List<FileUpdateTask>();
      using (var archive = ZipFile.OpenRead(this._zipFile))
      {
        var filesToExtract = archive.Entries.Count;
        foreach (var entry in archive.Entries)
        {
          // Entries with an empty Name are directory entries; they are skipped and never create a
          // task.
          if (string.IsNullOrEmpty(entry.Name))
          {
            continue;
          }

          var relativePath = entry.FullName.Replace('/', Path.DirectorySeparatorChar);
          var extractedFile = Path.Combine(extractLocation, relativePath);
          Directory.CreateDirectory(Path.GetDirectoryName(extractedFile));
          entry.ExtractToFile(extractedFile, true);

          fileUpdates.Add(new FileUpdateTask { LocalPath = Path.Combine(localPath, relativePath), NewFilePath = extractedFile });

          // filesToExtract counts all entries, directories included, while the task count covers
          // files only. With 4 entries the third file reports 3 * 100 / 4 = 75 percent; the math
          // is done in long, and an archive with no entries never reaches the division.
          onProgress(new ZipProgressInfo
          {
            FilesToExtract = filesToExtract,
            TotalFilesExtracted = fileUpdates.Count,
            Percentage = (int)(fileUpdates.Count * 100L / filesToExtract),
            Message = $"Entpacke {entry.FullName}",
            StillWorking = fileUpdates.Count < filesToExtract
          });
        }
      }

      return fileUpdates;
    }
  }
}
