using System;
using System.Collections.Generic;
using lornerex.NorvaBex.API.Interface;
using FileInfo = lornerex.NorvaBex.API.Interface.FileInfo;

namespace 돛
{
    /// <summary>
    /// The evaluator of the core 돝 (its readable form is lornerex.NorvaBex.Core.bbWelmerio_Core_Engine_API):
    /// lists the regulations, decodes driver-card and vehicle-unit files, evaluates a driver's data
    /// against the regulations. The tachograph engine all of these run on (namespaces
    /// lornerex.NorvaBex.Mishmash, Cards, analyzer, Messages) is in no file yet: no regulation is
    /// registered, and decoding and evaluating refuse with a NotSupportedException until it is.
    /// </summary>
    internal class 뎨
    {
        /// <summary>What a file decoding hands back besides the file info.</summary>
        internal class ep
        {
            /// <summary>Also return the file's content as a tree (DetailedInformations).</summary>
            public bool 덷;
        }

        private static NotSupportedException EngineMissing(string job)
            => new NotSupportedException($"{job}: the tachograph engine (lornerex.NorvaBex.Mishmash) is not part of this build.");

        /// <summary>The regulations the engine supports; none while the engine is missing.</summary>
        internal RegulationInfo[] 덷() => Array.Empty<RegulationInfo>();

        /// <summary>Decodes a driver-card or vehicle-unit file.</summary>
        internal FileInfo 덷(FileData file, ep state) => throw EngineMissing(file?.FileName ?? nameof(FileData));

        /// <summary>Extends a loaded driver's undocumented periods to the end of employment.</summary>
        internal void 덷(Driver driver, DriverEvaluation evaluation) => throw EngineMissing(driver?.Identity ?? nameof(Driver));

        /// <summary>Evaluates one data source of a driver against the regulations, adding to the evaluation.</summary>
        internal void 돎(Driver driver, DriverDataSource source, DriverEvaluation evaluation, List<DriverRegulation> regulations)
            => throw EngineMissing(driver?.Identity ?? nameof(Driver));
    }
}
