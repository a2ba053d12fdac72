using System;

namespace Sellerix.Protocol.Http.Attributes
{
    /// <summary>
    /// Marker attribute with no members, matched by type name only, so the class name must stay as
    /// it is.
    /// </summary>
    class PreserveAttribute : Attribute
    {
        //
        // Summary:
        //     Initializes an instance of the PreserveAttribute
        //     class.
        public PreserveAttribute() { }
    }
}
