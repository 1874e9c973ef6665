using System.ComponentModel;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Used by the language to indicate that a property or return value is read-only .
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Microsoft.CodeAnalysis.Embedded]
    internal sealed class IsReadOnlyAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IsReadOnlyAttribute" /> class.
        /// </summary>
        public IsReadOnlyAttribute()
        {
        }
    }
}
