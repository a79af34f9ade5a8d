/*
 * Extracts an updater executable into a fresh temp folder and starts it, after resolving and
 * checking its configuration. StartUpdateManagerProcess records the proxy flag, reads update.xml
 * next to the running assembly, and turns it into an UpdateConfig through
 * GetUpdateConfigFromLocalConfig. It then checks the start conditions before extracting and
 * launching the updater. The static proxy flag is shared state, so it must be set before the
 * config is built, because building the config reads it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using NorviVia.UpdateManager.V2.Exceptions;
using NorviVia.UpdateManager.V2.Infrastructure;
using NorviVia.UpdateManager.V2.Model;

namespace NorviVia.UpdateManager.V2
{
  public static class UpdateProcessHelper
  {
    /// <summary>
    /// Holds the flag from the last StartUpdateManagerProcess call, or false before any call;
    /// direct calls to GetUpdateConfigFromLocalConfig see this leftover value.
    /// </summary>
    private static bool _proxyIsSet;

    /// <summary>
    /// Forwards to the four-argument overload with proxyIsSet false.
    /// </summary>
    public static void StartUpdateManagerProcess(bool startAutomaticUpdate = false, bool runMinimized = false, bool startIfLocalUpdatesAvailable = false) { StartUpdateManagerProcess(startAutomaticUpdate, runMinimized, startIfLocalUpdatesAvailable, false); }

    public static void StartUpdateManagerProcess(bool startAutomaticUpdate = false, bool runMinimized = false, bool startIfLocalUpdatesAvailable = false, bool proxyIsSet = false)
    {
      // Set first so the config built below sees the current value.
      _proxyIsSet = proxyIsSet;
      try
      {
        var updateConfig = GetUpdateConfigFromUpdateXml();
        // The local update check runs only when the caller asked for it, because && stops at a
        // false first operand.
        if (startIfLocalUpdatesAvailable && !UpdateLogic.CheckForLocalUpates())
        {
          throw new UpdateException("Keine lokalen Updates verfügbar");
        }
        if (startAutomaticUpdate && updateConfig.NoAutomaticUpdates)
        {
          throw new UpdateException("Automatische Updates sind deaktiviert");
        }

        // A new GUID folder on each start keeps every extracted updater apart from earlier runs.
        var updaterDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        UpdateIpc.ExtractUpdaterFromResource(updaterDirectory, updateConfig.UpdateExecutableName);

        // The arguments are the quoted update process name followed by the automatic-update
        // parameter or an empty string, so a manual start ends in a trailing space.
        var startInfo = new ProcessStartInfo
        {
          UseShellExecute = true,
          WorkingDirectory = Environment.CurrentDirectory,
          FileName = Path.Combine(updaterDirectory, updateConfig.UpdateExecutableName),
          Arguments = string.Format("\"{0}\" {1}", updateConfig.UpdateProcessName,
                                     startAutomaticUpdate ? StartParameter.AUTOMATIC_UPDATE : string.Empty)
        };
        if (runMinimized)
        {
          startInfo.WindowStyle = ProcessWindowStyle.Minimized;
        }
        Process.Start(startInfo);
      }
      catch (UpdateException)
      {
        // UpdateExceptions pass through unchanged, including config failures wrapped below; any
        // other failure, such as a missing update.xml, extraction or process start, becomes
        // UpdateManagerNotStartedException.
        throw;
      }
      catch (Exception ex)
      {
        throw new UpdateManagerNotStartedException("Der UpdateManager konnte nicht gestartet werden.", ex);
      }
    }

    internal static UpdateConfig GetUpdateConfigFromUpdateXml()
    {
      // The file is read from the assembly's folder, not the working directory, and errors here
      // are not wrapped as UpdateException.
      var localConfig =
        Serialization.Deserialize<LocalUpdateConfig>(
          File.ReadAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "update.xml")));
      return GetUpdateConfigFromLocalConfig(localConfig);
    }

    public static UpdateConfig GetUpdateConfigFromLocalConfig(LocalUpdateConfig localConfig)
    {
      try
      {
        var productAttribute =
          (AssemblyProductAttribute)Attribute.GetCustomAttribute(typeof(UpdateProcessHelper).Assembly, typeof(AssemblyProductAttribute));
        var productName = productAttribute != null ? productAttribute.Product : "UpdateManager";

        var updateConfigPath = localConfig.UpdateConfigFilename.Replace("{UpdateManagerCommonAppData}",
                                                                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                                                     productName));

        // When no file exists at the resolved path, these defaults apply, with automatic updates
        // enabled.
        var updateConfig = new UpdateConfig { NoAutomaticUpdates = false };
        if (File.Exists(updateConfigPath))
        {
          updateConfig = Serialization.Deserialize<UpdateConfig>(File.ReadAllText(updateConfigPath));
        }

        // The resolved path overwrites any value deserialized from the file.
        updateConfig.UpdateConfigFilename = updateConfigPath;

        if (_proxyIsSet)
        {
          updateConfig.DoNotSetDefaultProxy();
        }
        return updateConfig;
      }
      catch (Exception ex)
      {
        // Any failure here, including a null localConfig, surfaces as UpdateException.
        throw new UpdateException("Die Konfigurationsdatei konnte nicht gelesen werden", ex);
      }
    }

    public static string Decrypt(string encryptedString) { return EncryptionHelper.Decrypt(encryptedString); }

    public static string Encrypt(string toEncrypt) { return EncryptionHelper.Encrypt(toEncrypt); }
  }
}
