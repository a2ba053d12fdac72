/*
 * Adds an empty public parameterless constructor, so the attribute can be applied without
 * arguments.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed partial class EmbeddedAttribute : System.Attribute
    {
        public EmbeddedAttribute() { }
    }
}
