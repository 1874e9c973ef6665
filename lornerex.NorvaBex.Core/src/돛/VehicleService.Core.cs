using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

// The namespace VehicleService imports; it holds no type the service uses.
namespace lornerex.App.Protocollers { }

namespace 돛
{
    /// <summary>
    /// The other half of the vehicle service (VehicleService.cs): the company database and import
    /// worker of the core 돝 it runs on, and the file storage its creator hands in.
    /// </summary>
    internal partial class VehicleService
    {
        private readonly lornerex.NorvaBex.API.API_DATABASE vehicle_data;
        private readonly ImportWorker downloadImporter;
        private readonly IVehicleStorageProvider storageProvider;

        internal VehicleService(돝 core, IVehicleStorageProvider storageProvider)
        {
            vehicle_data = core.dbc;
            downloadImporter = core.dbe;
            this.storageProvider = storageProvider;
        }

        private static Message CreateMissingDownloadMessage(DateTime begin, DateTime end) => 돝.CreateMissingDownloadMessage(begin, end);

        private static void CalculateOverview(VehicleEvaluation evaluation, VehicleEvaluationOverview overview) => 돝.CalculateOverview(evaluation, overview);

        /// <summary>Marks the evaluation evaluated and attaches the stored contexts to its messages.</summary>
        private async Task CompleteEvaluation(mmConnection db, string identity, VehicleEvaluation evaluation)
        {
            evaluation.State = VehicleEvaluationState.Evaluated;
            await VehicleLoadMessageContexts(db, identity, evaluation, true);
        }

        /// <summary>Stores the contexts attached to the evaluation's messages.</summary>
        private async Task VehicleSyncEvaluationContext(mmConnection db, string identity, VehicleEvaluation evaluation)
        {
            foreach (var message in evaluation.Messages)
            {
                if (message.REF_Context != null)
                    await vehicle_data.VehicleMessageSaveContextMetadata(db, identity, message.REF_Context);
            }
        }
    }

    /// <summary>Where the vehicle service's files outside the database are kept (handed in by its creator).</summary>
    internal interface IVehicleStorageProvider
    {
        IVehicleStorage GetStorage();
    }

    internal interface IVehicleStorage
    {
        Task VehicleDeleteAsync(string vehicleIdentity);
    }
}

namespace lornerex
{
    /// <summary>Hidden text of the vehicle service: the accessor returns its own name.</summary>
    internal static class NorvaBex_Proj
    {
        internal static string CreateDefaultComment() => nameof(CreateDefaultComment);
    }
}
