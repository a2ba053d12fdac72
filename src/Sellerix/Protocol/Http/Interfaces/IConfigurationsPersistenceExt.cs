/*
 * Returns the server URL that the configuration gives for its own current Environment value.
 */
namespace Sellerix.Protocol.Http.Interfaces
{
    public static class IConfigurationsPersistenceExt
    {
        public static string GetCurrentServerUrl(this IConfigurationsPersistence configurationsPersistence)
        {
            return configurationsPersistence.GetServerUrl(configurationsPersistence.Environment);
        }
    }
}
