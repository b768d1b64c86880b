using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;

namespace Norlebex.General.Core.Net
{
    /// <summary>
    /// WebRequest Default Proxy Settings Management
    /// </summary>
    /// <remarks>
    /// Domain = General/Net
    /// </remarks>
    public interface IWebRequestDefaultProxyManagement
    {
        /// <summary>
        /// Get the original (initial) value of WebRequest.DefaultWebProxy
        /// </summary>
        IWebProxy GetOriginalDefaultWebProxy();

        /// <summary>
        /// Get the current value of WebRequest.DefaultWebProxy
        /// </summary>
        IWebProxy GetWebRequestDefaultWebProxy();

        /// <summary>
        /// Change the current value of WebRequest.DefaultWebProxy
        /// </summary>
        /// <param name="proxy">IWebProxy to assign to the WebRequest.DefaultWebProxy property</param>
        void ChangeWebRequestDefaultProxy(IWebProxy proxy);

        /// <summary>
        /// Try to determine the Web Proxy for a particular URI
        /// </summary>
        /// <param name="remoteUri">URI to determine the proxy</param>
        /// <param name="proxyUri">Proxy Url</param>
        /// <returns>True if the proxy could be determined, false otherwise</returns>
        bool TryGetProxyForUri(Uri remoteUri, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Try-Pattern")]out Uri proxyUri);

        /// <summary>
        /// Determines wheter the WebRequest.DefaultWebProxy can be used to connec to a URI
        /// </summary>
        /// <param name="remoteUri">URI for which the connectivity should be determined</param>
        /// <returns>
        /// True if the DefaultWebProxy can be used to connectto the URI, false otherwise.
        /// </returns>
        bool CanUseDefaultWebProxyForWebRequest(Uri remoteUri);

        /// <summary>
        /// Reset the WebRequest.DefaultWebProxy to the original value
        /// </summary>
        void ResetWebRequestDefaultProxy();
    }
}
