/*
 * Progress payloads with counters for zip extraction and downloads. ZipFileUpdateTask reuses
 * DownloadProgressInfo to carry file counts instead of bytes.
 */
using System;
using NorviVia.UpdateManager.V2.Base;

namespace NorviVia.UpdateManager.V2.Base.Tasks
{
  [Serializable]
  public class ZipProgressInfo : UpdateProgressInfo
  {
    public long FilesToExtract { get; set; }

    public long TotalFilesExtracted { get; set; }
  }

  [Serializable]
  public class DownloadProgressInfo : UpdateProgressInfo
  {
    public long FileSizeInBytes { get; set; }

    public long DownloadedInBytes { get; set; }
  }
}
