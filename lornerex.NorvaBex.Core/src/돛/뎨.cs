using System.Collections.Generic;
using lornerex.NorvaBex.API.Interface;
using FileInfo = lornerex.NorvaBex.API.Interface.FileInfo;

namespace 돛
{
    /// <summary>
    /// The evaluator of the core 돝 under the names the core calls: its readable form
    /// lornerex.NorvaBex.Core.bbWelmerio_Core_Engine_API (lists the regulations, decodes driver-card
    /// and vehicle-unit files, evaluates a driver's data against the regulations).
    /// </summary>
    internal class 뎨 : lornerex.NorvaBex.Core.bbWelmerio_Core_Engine_API
    {
        /// <summary>What a file decoding hands back besides the file info.</summary>
        internal class ep
        {
            /// <summary>Also return the file's content as a tree (DetailedInformations).</summary>
            public bool 덷;
        }

        /// <summary>
        /// The options under the name the readable import worker (ExportWorker) uses. The file info
        /// holds the identification and download metadata only, so the load flags change nothing.
        /// </summary>
        internal class Options : ep
        {
            public bool LoadActivities, LoadEvents, LoadPlaces;
        }

        /// <summary>Loads the norm registry the engine runs on (once per process): the core's regulation lists read it from its start on.</summary>
        internal 뎨()
        {
            global::돎.DriverEvaluation.덷();
        }

        internal RegulationInfo[] 덷() => GetSupportedRegulations();

        internal FileInfo 덷(FileData file, ep state) => GetFileInfo(file, new GetState { GetDetailedInformations = state.덷 });

        internal FileInfo Analyze(FileData file, ep state) => 덷(file, state);

        internal void 덷(Driver driver, DriverEvaluation evaluation) => ExtendUndocumentedPeriods(driver, evaluation);

        internal void 돎(Driver driver, DriverDataSource source, DriverEvaluation evaluation, List<DriverRegulation> regulations)
            => Evaluate(driver, source, evaluation, regulations);
    }
}
