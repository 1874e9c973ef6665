using System;
using System.Diagnostics;

namespace JetBrains.Annotations
{
    // The implicit-use annotation the code uses that this copy lacked; like the others it is
    // Conditional and leaves no trace in compiled metadata.
    [AttributeUsage(AttributeTargets.All)]
    [Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        public UsedImplicitlyAttribute()
            : this(ImplicitUseTargetFlags.Default)
        {
        }

        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags)
        {
            TargetFlags = targetFlags;
        }

        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }
}
