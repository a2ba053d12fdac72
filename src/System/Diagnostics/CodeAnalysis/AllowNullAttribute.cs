using System.Diagnostics.CodeAnalysis;

namespace System.Diagnostics.CodeAnalysis {
    /// <summary>
    /// Specifies that null is allowed as an input even if the corresponding type disallows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property,
        Inherited = false)]
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    internal sealed class AllowNullAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AllowNullAttribute" /> class.
        /// </summary>
        public AllowNullAttribute() { }
    }
}
