/*
 * Thrown by UpdateLogic when the update configuration fails validation.
 */
using System;

namespace NorviVia.UpdateManager.V2.Exceptions
{
  [Serializable]
  public class NoPropperConfigurationFoundException : UpdateException
  {
    public NoPropperConfigurationFoundException(string message)
      : base(message)
    {
    }
  }
}
