// ReSharper disable once CheckNamespace
namespace Sellerix.Protocol.Http.Server.Attributes
{
    /// <summary>
    /// Marker attribute with no members. Its namespace differs from its folder path on purpose.
    /// </summary>
    internal class PreserveAttribute : System.Attribute { }
}
