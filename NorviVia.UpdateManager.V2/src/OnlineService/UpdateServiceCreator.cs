/*
 * Builds a WCF client channel for IUpdateService from an UpdateConfig, and may replace the
 * process-wide default web proxy along the way. CreateWebServiceInstance checks the URL and
 * configures a basic HTTP binding with ten-second timeouts. It uses transport security for https
 * and calls GetProxy unless the config marks the proxy as already set. GetProxy tries system
 * settings first, then an explicit proxy address, and otherwise returns null.
 */
namespace NorviVia.UpdateManager.V2.OnlineService
{
    using System;
    using System.Net;
    using System.ServiceModel;
    using System.Text;
    using NorviVia.UpdateManager.V2.Base.Service;
    using NorviVia.UpdateManager.V2.Infrastructure;
    using NorviVia.UpdateManager.V2.Model;
    using NorviVia.UpdateManager.V2.Exceptions;

    internal static class UpdateServiceCreator
    {
        internal static IUpdateService CreateWebServiceInstance(UpdateConfig updateConfig)
        {
            if (string.IsNullOrEmpty(updateConfig.UpdateServiceUrl))
            {
                // A null or empty URL stops here, before any binding or proxy change. A malformed
                // non-empty URL fails later instead, in the Uri constructor inside
                // UseSecureProtocol.
                throw new NoPropperConfigurationFoundException("Die URL des UpdateService ist ungültig.");
            }

            var basicHttpBinding = new BasicHttpBinding
                                       {
                                           SendTimeout = TimeSpan.FromSeconds(10),
                                           OpenTimeout = TimeSpan.FromSeconds(10),
                                           CloseTimeout = TimeSpan.FromSeconds(10),
                                           ReceiveTimeout = TimeSpan.FromSeconds(10),
                                           AllowCookies = false,
                                           BypassProxyOnLocal = false,
                                           HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                                           MessageEncoding = WSMessageEncoding.Text,
                                           TextEncoding = Encoding.UTF8,
                                           TransferMode = TransferMode.Buffered,
                                           UseDefaultWebProxy = true,
                                           ProxyAddress = null
                                       };

            // With the default security mode the binding accepts only http addresses, so https
            // endpoints need Transport mode.
            if (updateConfig.UseSecureProtocol)
            {
                basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            // DoNotSetDefaultProxy sets this flag to leave WebRequest.DefaultWebProxy untouched;
            // the binding's UseDefaultWebProxy then uses whatever default is already in place.
            if (!updateConfig.ProxyIsAllreadySet)
            {
                // A null result from GetProxy clears the default proxy, so requests go out
                // directly.
                WebRequest.DefaultWebProxy = GetProxy(updateConfig);
            }

            var endpoint = new EndpointAddress(updateConfig.UpdateServiceUrl);
            var channelFactory = new ChannelFactory<IUpdateService>(basicHttpBinding, endpoint);

            return channelFactory.CreateChannel(endpoint);
        }

        internal static IWebProxy GetProxy(UpdateConfig updateConfig)
        {
            if (updateConfig.ProxyUseSystemSettings)
            {
                var proxy = WebRequest.GetSystemWebProxy();

                // The system proxy authenticates as the current Windows user.
                proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

                return proxy;
            }

            if (updateConfig.ProxyAddress != null)
            {
                return new WebProxy(
                    new Uri($"{ (updateConfig.UseSecureProtocol ? "https" : "http")}://{updateConfig.ProxyAddress.Host}:{updateConfig.ProxyAddress.Port}"))
                                {
                                    //unsecure but needed by default... the password is stored in the users personal ressources

                                    Credentials = new NetworkCredential(
                                        updateConfig.ProxyUsername,
                                        EncryptionHelper.Decrypt(updateConfig.ProxyPasswordSecured))
                                };
            }

            return null;
        }
    }
}
