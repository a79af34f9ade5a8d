/*
 * Gives the update tasks one place to fetch files. GetData resolves a file path against a base,
 * streams the content to a local temp file and reports progress per chunk, while GetUpdates hands
 * back the feed that was passed in. Any failure is logged and turned into false, so the caller
 * decides whether to throw.
 */
using System;
using System.IO;
using System.Net;
using NorviVia.UpdateManager.V2.Base.Service;
using NorviVia.UpdateManager.V2.Base.Tasks;

namespace NorviVia.UpdateManager.V2.Base.Sources
{
  /// <summary>
  /// Liefert das UpdateInfo des aktuellen Updates und holt Dateien aus dem ResourceFolder,
  /// einem Ordner oder einer http(s)-Adresse.
  /// </summary>
  public class UpdateSource : IUpdateSource
  {
    private readonly UpdateInfo _updateInfo;
    private readonly string _resourceFolder;

    public UpdateSource(UpdateInfo updateInfo, string resourceFolder)
    {
      this._updateInfo = updateInfo;
      this._resourceFolder = resourceFolder;
    }

    public UpdateInfo GetUpdates()
    {
      return this._updateInfo;
    }

    public bool GetData(string filePath, string basePath, Action<UpdateProgressInfo> onProgress, ref string tempLocation)
    {
      try
      {
        // An empty base falls back to the resource folder; FileUpdateTask passes an empty base, so
        // its downloads always resolve there.
        var uri = GetUri(filePath, string.IsNullOrEmpty(basePath) ? this._resourceFolder : basePath);
        Directory.CreateDirectory(Path.GetDirectoryName(tempLocation));

        using (var response = WebRequest.Create(uri).GetResponse())
        using (var input = response.GetResponseStream())
        using (var output = File.Create(tempLocation))
        {
          // Copies in 81920-byte chunks: with a known length of 163840 bytes, a full first chunk
          // reports 81920 * 100 / 163840 = 50 percent. When the length is not positive, the
          // percentage stays 0.
          var buffer = new byte[81920];
          long downloaded = 0;
          int read;
          while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
          {
            output.Write(buffer, 0, read);
            downloaded += read;
            onProgress(new DownloadProgressInfo
            {
              FileSizeInBytes = response.ContentLength,
              DownloadedInBytes = downloaded,
              Percentage = response.ContentLength > 0 ? (int)(downloaded * 100 / response.ContentLength) : 0,
              Message = $"Lade {filePath} herunter ({downloaded} Bytes)",
              StillWorking = downloaded != response.ContentLength
            });
          }
        }

        return true;
      }
      catch (Exception ex)
      {
        UpdateLogic.Instance.Logger.Info("UpdateSource: {0} konnte nicht geladen werden: {1}", filePath, ex.Message);
        return false;
      }
    }

    private static Uri GetUri(string filePath, string basePath)
    {
      // Absolute http, https or file URIs are used as they are; anything else is taken as relative
      // to basePath.
      if (Uri.TryCreate(filePath, UriKind.Absolute, out Uri uri)
          && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFile))
      {
        return uri;
      }

      if (basePath.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || basePath.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
      {
        // The trailing slash makes the base's last segment act as a folder; without it, Uri would
        // replace that segment with filePath.
        return new Uri(new Uri(basePath.TrimEnd('/') + "/"), filePath);
      }

      // A folder or share base gives a file URI, and GetFullPath resolves a relative base against
      // the process's current directory.
      return new Uri(Path.GetFullPath(Path.Combine(basePath, filePath)));
    }
  }
}
