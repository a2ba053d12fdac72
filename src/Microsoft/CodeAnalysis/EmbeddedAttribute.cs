namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Internal marker in the Microsoft.CodeAnalysis namespace. It declares no members or usage
    /// restrictions.
    /// </summary>
    internal sealed partial class EmbeddedAttribute : System.Attribute { }
}
