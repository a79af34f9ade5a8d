/*
 * Logging contract. Errors carry the UpdateStates value at failure, and Info takes format
 * arguments such as {0}.
 */
using NorviVia.UpdateManager.V2.ViewModel;
using System;

namespace NorviVia.UpdateManager.V2.Infrastructure
{
  public interface ILogger
  {
    void Error(Exception error, UpdateStates errorState, string errorMsg = null);

    void Info(string infoMsg, params object[] args);
  }
}
