/*
 * Preparation and outcome states of an update task. The explicit numbers fix the serialized
 * values.
 */
using System;

namespace NorviVia.UpdateManager.V2.Base.Tasks
{
  [Serializable]
  public enum TaskExecutionStatus
  {
    Pending = 0,
    FailedToPrepare = 1,
    Prepared = 2,
    Successful = 3,
    Failed = 4,
    RequiresAppRestart = 5,
    RequiresPrivilegedAppRestart = 6
  }
}
