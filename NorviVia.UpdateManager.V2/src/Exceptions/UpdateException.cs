/*
 * Base error of the updater; UpdateLogic catches it like any other failure and rolls back its
 * tasks.
 */
using System;

namespace NorviVia.UpdateManager.V2.Exceptions
{
  [Serializable]
  public class UpdateException : Exception
  {
    public UpdateException(string message)
      : base(message)
    {
    }

    public UpdateException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
