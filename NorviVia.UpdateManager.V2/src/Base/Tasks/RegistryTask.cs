/*
 * Writes one string value to the registry and remembers the previous value, so Rollback can
 * restore it, or remove the value when there was none.
 */
using System;
using System.Runtime.Serialization;
using Microsoft.Win32;

namespace NorviVia.UpdateManager.V2.Base.Tasks
{
  [Serializable]
  [DataContract]
  public class RegistryTask : UpdateTaskBase
  {
    [NonSerialized]
    private object _previousValue;

    [NonSerialized]
    private bool _valueSet;

    /// <summary>
    /// Der vollständige Schlüssel mit Stamm, z.B. HKEY_CURRENT_USER\Software\NorviVia
    /// </summary>
    [DataMember]
    public string KeyName { get; set; }

    [DataMember]
    public string ValueName { get; set; }

    [DataMember]
    public string Value { get; set; }

    public override TaskExecutionStatus Execute(bool coldRun)
    {
      if (this.ExecutionStatus == TaskExecutionStatus.Successful)
      {
        return TaskExecutionStatus.Successful;
      }

      // Registry.GetValue returns null both when the key and when the value is missing, and a null
      // previous value makes Rollback delete the value.
      this._previousValue = Registry.GetValue(this.KeyName, this.ValueName, null);
      Registry.SetValue(this.KeyName, this.ValueName, this.Value);
      this._valueSet = true;

      UpdateLogic.Instance.Logger.Info("RegistryTask: {0}\\{1} gesetzt", this.KeyName, this.ValueName);
      return TaskExecutionStatus.Successful;
    }

    public override bool Rollback()
    {
      if (!this._valueSet)
      {
        return true;
      }

      if (this._previousValue != null)
      {
        Registry.SetValue(this.KeyName, this.ValueName, this._previousValue);
      }
      else
      {
        // Only HKEY_LOCAL_MACHINE is told apart; every other root is opened under
        // HKEY_CURRENT_USER. The subkey is everything after the first backslash, so
        // HKEY_CURRENT_USER\Software\X opens Software\X, and a missing key deletes nothing.
        var root = this.KeyName.StartsWith("HKEY_LOCAL_MACHINE") ? Registry.LocalMachine : Registry.CurrentUser;
        using (var key = root.OpenSubKey(this.KeyName.Substring(this.KeyName.IndexOf('\\') + 1), true))
        {
          key?.DeleteValue(this.ValueName, false);
        }
      }

      this._valueSet = false;
      return true;
    }
  }
}
