/*
 * Proxy choices: no proxy is 0, system proxy 1, custom proxy 2.
 */
namespace SydaTia.Service
{
    internal enum ProxySettingType
    {
        NotUseProxy = 0,
        UseSystemProxy = 1,
        UseCustomProxy = 2
    }
}
