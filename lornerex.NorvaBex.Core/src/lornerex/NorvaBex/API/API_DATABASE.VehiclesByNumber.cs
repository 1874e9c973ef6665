using lornerex.NorvaBex.API.BF;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core;
using lornerex.NorvaBex.Core.Networking;
using System.Threading.Channels;

using lornerex.MishmashDB;
namespace lornerex.NorvaBex.API;

public partial class API_DATABASE
{
async public Task VehicleMessageContextSave(mmConnection cn, string number, MessageContext context)
    => await store.SaveAsync(cn, CompanyPrefix + VehicleNumbersFolder + number + MessageContextsKey, context, mmSaveOptions.MetadataOnly);

async public Task VehicleEvaluationSave(mmConnection cn, string number, VehicleEvaluation evaluation)
    => await store.SaveAsync(cn, CompanyPrefix + VehicleNumbersFolder + number, evaluation, mmSaveOptions.FullSync);

/// <summary>
/// Writes the same key as the full-sync save above but with MetadataOnly, so it stores measurement
/// data without the full sync that VehicleEvaluationSave performs.
/// </summary>
async public Task VehicleEvaluationSaveMetadata(mmConnection cn, string number, VehicleEvaluation evaluation)
    => await store.SaveAsync(cn, CompanyPrefix + VehicleNumbersFolder + number, evaluation, mmSaveOptions.MetadataOnly);

async public Task VehicleEvaluationOverviewSave(mmConnection cn, string number, VehicleEvaluationOverview overview)
    => await store.SaveAsync(cn, CompanyPrefix + VehicleNumbersFolder + number + EvaluationOverviewKey, overview, mmSaveOptions.MetadataOnly);

/// <summary>
/// The message context is looked up by id under the vehicle's message contexts key and may be
/// null.
/// </summary>
async public Task<MessageContext?> VehicleMessageContextLoad(mmConnection cn, string number, string id)
    => await store.LoadAsync<MessageContext>(cn, CompanyPrefix + VehicleNumbersFolder + number + MessageContextsKey, id, mmLoadOptions.MetadataOnly);

async public Task VehicleSaveInFolder(mmConnection cn, Vehicle vehicle, mmSaveOptions? options = null)
{
// A null option is passed through as null instead of a default value, leaving the choice of save
// mode to SaveAsync.
if (options is null)
  await store.SaveAsync(cn, CompanyPrefix + VehicleSaveFolder, vehicle, null);
else
  await store.SaveAsync(cn, CompanyPrefix + VehicleSaveFolder, vehicle, options);
}

async public Task<List<Vehicle>> VehiclesLoadMetadata(mmConnection cn)
{
var query = new mmQuery().From(CompanyPrefix + VehicleListFolder);
return await store.LoadAsync<Vehicle>(cn, query, mmLoadOptions.MetadataOnly);
}

/// <summary>
/// Both locks key on the vehicle's number with a 30-second timeout; VehicleLockAsync uses the
/// LockFolder store, while VehicleBlockLockAsync below uses the separate BlockLockFolder store.
/// </summary>
async public Task<mmLock> VehicleLockAsync(string number)
    => await store.LockAcquireAsync(CompanyPrefix + LockFolder, number, TimeSpan.FromSeconds(30));

async public Task<mmLock> VehicleBlockLockAsync(string number)
    => await store.LockAcquireAsync(CompanyPrefix + BlockLockFolder, number, TimeSpan.FromSeconds(30));

}
