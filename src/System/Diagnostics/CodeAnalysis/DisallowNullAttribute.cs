using System.Diagnostics.CodeAnalysis;

namespace System.Diagnostics.CodeAnalysis {
    /// <summary>
    /// Specifies that null is disallowed as an input even if the corresponding type allows it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property,
        Inherited = false)]
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    internal sealed class DisallowNullAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DisallowNullAttribute" /> class.
        /// </summary>
        public DisallowNullAttribute() { }
    }
}
