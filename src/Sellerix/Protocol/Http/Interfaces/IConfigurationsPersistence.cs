/*
 * Supplies app identity, content settings, the environment name and a server URL lookup by
 * environment.
 */
namespace Sellerix.Protocol.Http.Interfaces
{
    public interface IConfigurationsPersistence
    {
        string AppId { get; }
        string AppVersion { get; }
        string AppKey { get; }

        string ContentEncoding { get; }
        string ContentType { get; }

        string Environment { get; }

        string GetServerUrl(string environment);
    }
}
