/*
 * Callback shape used by update tasks to report an UpdateProgressInfo.
 */
using System;

namespace NorviVia.UpdateManager.V2.Base
{
  [Serializable]
  public delegate void ReportProgressDelegate(UpdateProgressInfo currentStatus);
}
