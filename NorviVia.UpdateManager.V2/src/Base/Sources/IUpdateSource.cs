/*
 * Supplies update information and fetches files. GetData returns success and may replace
 * tempLocation through ref.
 */
using System;
using NorviVia.UpdateManager.V2.Base.Service;

namespace NorviVia.UpdateManager.V2.Base.Sources
{
  public interface IUpdateSource
  {
    UpdateInfo GetUpdates();

    bool GetData(string filePath, string basePath, Action<UpdateProgressInfo> onProgress, ref string tempLocation);
  }
}
