/*
 * Contract holding proxy settings: usage mode, server address and port (both strings), and
 * optional authentication user name, password and domain, plus an ActivateProxySettings call.
 */
namespace Norlebex.General.Core.Net
{
    public interface IProxySettingsManagement
    {
        void ActivateProxySettings();

        WebProxyUsage WebProxyUsage { get; set; }

        string ProxyServerAddress { get; set; }

        string ProxyServerPort { get; set; }

        bool UseProxyAuthentication { get; set; }

        string ProxyAuthenticationUserName { get; set; }

        string ProxyAuthenticationPassword { get; set; }

        string ProxyAuthenticationDomain { get; set; }
    }
}
