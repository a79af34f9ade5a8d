/*
 * An UpdateException that always carries the underlying cause as its inner exception.
 */
using System;

namespace NorviVia.UpdateManager.V2.Exceptions
{
  [Serializable]
  public class UpdateManagerNotStartedException : UpdateException
  {
    public UpdateManagerNotStartedException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
