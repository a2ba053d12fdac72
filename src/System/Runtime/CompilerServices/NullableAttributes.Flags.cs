namespace System.Runtime.CompilerServices
{
    sealed partial class NullableContextAttribute
    {
        /// <summary>
        /// Nullable context of the marked member: 0 oblivious, 1 not annotated, 2 annotated.
        /// </summary>
        public readonly byte Flag;
    }

    sealed partial class NullableAttribute
    {
        /// <summary>
        /// One flag for the type and one for each of its type arguments, in order.
        /// </summary>
        public readonly byte[] NullableFlags;
    }
}
