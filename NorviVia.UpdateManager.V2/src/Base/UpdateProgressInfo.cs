/*
 * Progress data passed from downloads and unzipping to a task's progress handler.
 */
using System;

namespace NorviVia.UpdateManager.V2.Base
{
  [Serializable]
  public class UpdateProgressInfo
  {
    public int Percentage { get; set; }

    public string Message { get; set; }

    public bool StillWorking { get; set; }
  }
}
