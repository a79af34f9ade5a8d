namespace NorviVia.UpdateManager.V2.Model
{
    using System;
    using System.Collections.Generic;

    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;

    using NorviVia.UpdateManager.V2.Infrastructure;

    /// <summary>
    ///     Contains the configuration for the update
    /// </summary>
    [DataContract(Name = "Configuration", Namespace = "UpdateManager.Config")]
    [Serializable]
    public class UpdateConfig
    {
        private string _proxyPasswordSecured;
        private string _proxyPassword;

        /// <summary>
        ///     Credentials to login at the <see cref="UpdateServiceUrl" />
        /// </summary>
        /// <example>username:password</example>
        [DataMember]
        public string UpdateCredentials { get; set; }

        /// <summary>
        ///     Endpoint of the <see cref="Services.UpdateService" />
        /// </summary>
        [DataMember]
        public string UpdateServiceUrl { get; set; }

        /// <summary>
        ///     Link to a folder where the updater can search for updates provided by <see cref="Services.UpdateService" />
        /// </summary>
        [DataMember]
        public string ResourceFolder { get; set; }

        /// <summary>
        ///     Path to the updateable application including extension
        /// </summary>
        /// <example>C:\\Folder\\Application.exe</example>
        [DataMember]
        public string ProgrammPathAndFile { get; set; }

        /// <summary>
        ///     Decides whether the update process should check for new updates while one is running or not
        /// </summary>
        /// <example>Setting this to true will prevent the applicationUpdater from checking for new updates while perfoming an update</example>
        [DataMember]
        public bool NoAutomaticUpdates { get; set; }

        /// <summary>
        /// Application name displayed in the update manager header
        /// </summary>
        [DataMember]
        public string ApplicationName { get; set; }
        
        /// <summary>
        /// Message displayed in software update panel.
        /// </summary>
        [DataMember]
        public string UpdateMessage { get; set; }


        /// <summary>
        ///     Should the Proxy Settings be taken from <see cref="System.Net.WebProxy" /> class?
        /// </summary>
        [DataMember]
        public bool ProxyUseSystemSettings { get; set; }


        /// <summary>
        ///     Proxy Address where the web-service sits
        /// </summary>
        /// <example>http://proxy.example:8080/</example>
        [DataMember]
        public Uri ProxyAddress { get; set; }

        /// <summary>
        ///     Proxy Username
        /// </summary>
        /// <example>proxyUser</example>
        [DataMember]
        public string ProxyUsername { get; set; }

        /// <summary>
        ///     The Proxy Password stored internally as encrypted string
        /// </summary>
        /// <seealso cref="P:NorviVia.UpdateManager.V2.Model.UpdateConfig.ProxyPassword" />
        [DataMember]
        public string ProxyPasswordSecured
        {
            get
            {
                // Returns the stored encrypted value; plain text is encrypted on demand and its
                // field cleared, so only the encrypted form is kept.
                if (string.IsNullOrEmpty(this._proxyPassword))
                {
                    return this._proxyPasswordSecured;
                }

                this._proxyPasswordSecured = EncryptionHelper.Encrypt(this._proxyPassword);
                this._proxyPassword = null;

                return this._proxyPasswordSecured;
            }

            // The private setter lets the data contract serializer restore the encrypted value
            // from the file. Any pending plain password is dropped.
            private set
            {
                this._proxyPasswordSecured = value;
                this._proxyPassword = null;
            }
        }

        /// <summary>
        ///     Proxy Password
        /// </summary>
        /// <example>proxyPassword</example>
        [DataMember]
        public string ProxyPassword
        {
            // Always returns null, so the serializer never writes the plain password. Only
            // ProxyPasswordSecured holds it.
            private get { return null; }
            set
            {
                // Encrypts at once, so no plain text stays in the object. A null or empty value
                // clears the stored password.
                this._proxyPassword = null;
                if (string.IsNullOrEmpty(value))
                {
                    this._proxyPasswordSecured = null;
                    return;
                }

                this._proxyPasswordSecured = EncryptionHelper.Encrypt(value);
            }
        }

        /// <summary>
        /// The process that will be checked for to prevent cold updates while the Process is running
        /// </summary>
        [DataMember]
        public string UpdateProcessName { get; set; }

        /// <summary>
        /// The executable filename which will be executed to process the cold update
        /// The name must match the Updaters module name, otherwise the client will throw error about no available executor module found
        /// Therefor this Parameter is optional and is set in ondeserialized fot default to "UpdateManager.v2.exe"
        /// </summary>
        [DataMember]
        public string UpdateExecutableName { get; set; }

        /// <summary>
        /// Update Config 
        /// i.e. UpdateConfig_{MyAppName}_{Machinename}.xml
        /// </summary>
        public string UpdateConfigFilename { get; set; }

        /// <summary>
        ///     Local FileSystem Backup Path
        /// </summary>
        public string BackupFolder { get; set; }

        /// <summary>
        ///     Local FileSystem Temporary Path
        /// </summary>
        public string TempFolder { get; set; }

        /// <summary>
        ///     the path of the resource folder where the files are found, which should be checked for updates.
        ///     And the target-folder as well, which will be updated.
        /// </summary>
        /// <returns>
        ///     returns the folder name only <see cref="ProgrammPathAndFile" />
        /// </returns>
        public string GetUpdateFolder()
        {
            // Returns null when ProgrammPathAndFile is null or a root path.
            return Path.GetDirectoryName(this.ProgrammPathAndFile);
        }

        public string GetApplicationName()
        {
            // Only null falls back to the file name. An empty ApplicationName is returned as it
            // is. Example: C:\Folder\Application.exe gives "Application".
            return this.ApplicationName ?? Path.GetFileNameWithoutExtension(this.ProgrammPathAndFile);
        }

        /// <summary>
        ///     Determines wheather this configuration is valid
        /// </summary>
        /// <returns>true means that this configuration is not valid</returns>
        public bool NotValid()
        {
            // Also true when ProgrammPathAndFile is null or empty, since File.Exists returns false
            // then.
            if (!File.Exists(this.ProgrammPathAndFile))
            {
                return true;
            }

            if (string.IsNullOrEmpty(this.ResourceFolder))
            {
                return true;
            }

            if (string.IsNullOrEmpty(this.UpdateServiceUrl))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Determines wheather to use a secured connection to the <see cref="Services.UpdateService" />
        /// </summary>
        public bool UseSecureProtocol
        {
            get
            {
                if (string.IsNullOrEmpty(this.UpdateServiceUrl))
                {
                    return false;
                }

                // Throws UriFormatException for a relative or malformed URL. It does not return
                // false.
                var uri = new Uri(this.UpdateServiceUrl);

                // Only https counts as secure. The creator uses this for both transport security
                // and the proxy scheme.
                if (uri.Scheme == Uri.UriSchemeHttps)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        ///     <see cref="System.Net.WebRequest.DefaultWebProxy" />
        ///     Sets it within <see cref="OnlineService.UpdateServiceCreator" />
        /// </summary>
        /// <remarks>Once its sat any proxy will use it when communicating with the ResourceFolder</remarks>
        public bool ProxyIsAllreadySet { get; private set; }

        /// <summary>
        /// Forbids the <see cref="OnlineService.UpdateServiceCreator"/> to set a proxy for the whole application.
        /// This will ensure that the proxy set will only be used for inter-updater communication and not for other web requests
        /// </summary>
        public void DoNotSetDefaultProxy()
        {
            // The flag only tells UpdateServiceCreator to skip replacing
            // WebRequest.DefaultWebProxy. The config itself does not change.
            this.ProxyIsAllreadySet = true;
        }

        /// <summary>
        /// The dependencies of this software-product which is needed to install a complete new version
        /// <see cref="UpdateFile.Dependencies"/>
        /// </summary>
        public List<string> DependenciesForColdUpdate { get; set; }

        #region custom constructors
        /// <summary>
        /// public Constructor for Default Changes which should be taken place on instance creation
        /// </summary>
        public UpdateConfig()
        {
            // The serializer does not run constructors, so both paths share OnDeserialized to get
            // the same defaults.
            this.OnDeserialized(default(StreamingContext));
        }
        #endregion

        /// <summary>
        /// Method will be called by the xml deserializer, use this callback to manipulate or create properties
        /// </summary>
        /// <param name="context">the streaming context of the model deserialization</param>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // These assignments run after the members are read. An UpdateProcessName or
            // UpdateExecutableName from the file is kept; the dependency list is always set.
            if (string.IsNullOrEmpty(this.UpdateProcessName))
            {
                this.UpdateProcessName = "UpdateManagerProcess";
            }

            if (string.IsNullOrEmpty(this.UpdateExecutableName))
            {
                this.UpdateExecutableName = "UpdateManager.v2.exe";
            }

            this.DependenciesForColdUpdate = new List<string> { "update.xml" };
        }

        /// <summary>
        /// returns the file version of the application, or an empty version if it cannot be read
        /// </summary>
        public Version ApplicationVersion
        {
            get
            {
                try
                {
                    // Only the version number in FileVersion counts, so "1.0 beta" gives 1.0. Any
                    // failure gives 0.0: a missing file, a null FileVersion, or one with no number.
                    var fileVer = System.Diagnostics.FileVersionInfo.GetVersionInfo(this.ProgrammPathAndFile);
                    return new Version(Regex.Match(fileVer.FileVersion, @"\d+(\.\d+){1,3}").Value);
                }
                catch { }


                return new Version();
            }
        }

        /// <summary>
        /// returns the AssemblyInformationalVersion of the application, or an empty string if the assembly cannot be loaded
        /// </summary>
        public string InformationalVersion
        {
            get
            {
                try
                {
                    // Loads from a byte array, so the program file is not locked by the load. Each
                    // call loads the assembly again into the current domain.
                    var assembly = Assembly.Load(File.ReadAllBytes(this.ProgrammPathAndFile));
                    var attributes = assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
                    var assemblyInformationalVersionAttribute = attributes.OfType<AssemblyInformationalVersionAttribute>().FirstOrDefault();

                    // Returns null, not an empty string, when the assembly has no informational
                    // version attribute.
                    return assemblyInformationalVersionAttribute?.InformationalVersion;
                } catch { }

                // Reached only when reading or loading the assembly throws.
                return string.Empty;
            }
        }
    }
}
