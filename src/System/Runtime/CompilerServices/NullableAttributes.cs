/*
 * Nullability marker attributes declared here: each stores the byte flags passed to it, and none
 * may repeat or be inherited.
 */
namespace System.Runtime.CompilerServices
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Keeps the flag in Flag exactly as given.
        /// </summary>
        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    sealed partial class NullableAttribute : Attribute
    {
        public NullableAttribute(byte flag)
        {
            // A single flag is wrapped in a one-element array, so both constructors leave
            // NullableFlags in the same shape.
            NullableFlags = new[] { flag };
        }

        /// <summary>
        /// The array reference is stored as passed, not copied.
        /// </summary>
        public NullableAttribute(byte[] flags)
        {
            NullableFlags = flags;
        }
    }
}
namespace Microsoft.CodeAnalysis
{
    using System;

    sealed partial class EmbeddedAttribute : Attribute { }
}
