// Stand-in for the vendor's update service: answers IUpdateService from a folder of releases,
// each a zip named after its version (for example 2.1.0.0.zip).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using NorviVia.UpdateManager.V2.Base.Service;
using NorviVia.UpdateManager.V2.Base.Tasks;

namespace NorviVia.UpdateService
{
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
  public class UpdateService : IUpdateService
  {
    private readonly string _credentials;
    private readonly string _releasesFolder;

    public UpdateService(string credentials, string releasesFolder)
    {
      this._credentials = credentials;
      this._releasesFolder = releasesFolder;
    }

    public int IsUpdateAvailable(string credentials, Version clientVersionInfo, string clientVersion = null)
    {
      return this.GetNewerReleases(credentials, clientVersionInfo).Count;
    }

    public UpdateInfo GetUpdateInfo(string credentials, Version clientVersionInfo = null, string clientVersion = null)
    {
      var newest = this.GetNewerReleases(credentials, clientVersionInfo).LastOrDefault();
      if (newest == null)
      {
        return new UpdateInfo { Version = clientVersionInfo?.ToString(), Tasks = new List<IUpdateTask>() };
      }

      return new UpdateInfo
      {
        Version = newest.ToString(),
        Tasks = new List<IUpdateTask> { new ZipFileUpdateTask { Description = $"Version {newest}", DownloadUrl = "{version}.zip" } }
      };
    }

    private List<Version> GetNewerReleases(string credentials, Version clientVersionInfo)
    {
      if (credentials != this._credentials)
      {
        throw new FaultException("Die Zugangsdaten sind ungültig.");
      }

      var clientVersion = clientVersionInfo ?? new Version();
      return Directory.GetFiles(this._releasesFolder, "*.zip")
        .Select(file => Version.TryParse(Path.GetFileNameWithoutExtension(file), out Version version) ? version : null)
        .Where(version => version != null && version > clientVersion)
        .OrderBy(version => version)
        .ToList();
    }

    /// <summary>
    /// Hosts the service at address (an http://127.0.0.1 address) until the host is closed.
    /// </summary>
    public static ServiceHost Host(string address, string credentials, string releasesFolder)
    {
      var host = new ServiceHost(new UpdateService(credentials, releasesFolder));
      host.AddServiceEndpoint(typeof(IUpdateService), new BasicHttpBinding(), address);
      host.Open();
      return host;
    }
  }
}
