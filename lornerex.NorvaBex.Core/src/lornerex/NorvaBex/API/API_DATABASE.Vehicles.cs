/*
 * Wraps the database for vehicle records, their downloads, evaluations, data and message contexts.
 * Each method builds a storage key and hands it to a single load, save, delete or lock call. The
 * key is Top with the vehicle identity appended, plus a constant suffix for sub-records. Locks are
 * named instead as "VEHICLE/{identity}/..." and opened under Top. Each load picks LoadAll or
 * MetadataOnly, and each save picks MetadataOnly, Upsert or the caller's options.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API;

public partial class API_DATABASE
{

/// <summary>
/// Each vehicle identity gets its own lock name here, separate from the evaluation lock below.
/// </summary>
public async Task<mmLock> VehicleOpenDataProcessingLockAsync(string vehicleIdentity)
{
    return await database.OpenLockAsync(Top, $"VEHICLE/{vehicleIdentity}/data.processing");
}

public async Task<mmLock> VehicleOpenEvaluationLockAsync(string vehicleIdentity)
{
    return await database.OpenLockAsync(Top, $"VEHICLE/{vehicleIdentity}/evaluation");
}

public async Task VehicleSave(mmConnection con, Vehicle vehicle, mmSaveOptions opts = null)
{
    await database.SaveAsync(con, Top, vehicle, opts);
}

/// <summary>
/// Loads the full vehicle with LoadAll. Through r?.Downloads, a missing vehicle hands null to
/// hm.exists, and when that check fails the method returns null rather than an empty list.
/// </summary>
public async Task<List<Vehicle_Download>> GetVehicle_Downloads(mmConnection con, string vehicleIdentity)
{
    var r = await database.LoadAsync<Vehicle>(con, Top, vehicleIdentity, mmLoadOptions.LoadAll);
    if (false == hm.exists(r?.Downloads))
        return null;
    return r.Downloads.evaluate<Vehicle_Download>();
}

/// <summary>
/// Forwards to GetVehicle_Downloads, so it also returns null when there are no downloads.
/// </summary>
public async Task<List<Vehicle_Download>> VehicleLoadDownloadsInfo(mmConnection con, string vehicleIdentity)
{
    return await GetVehicle_Downloads(con, vehicleIdentity);
}

public async Task<Vehicle_Download> VehicleLoadDownload(mmConnection con, string vehicleIdentity, string fileHash)
{
    // A null list means there are no downloads, so it is checked before scanning.
    var downloads = await GetVehicle_Downloads(con, vehicleIdentity);
    if (downloads == null)
        return null;
    // Linear scan that returns the first item where cs.anyof(item.FileHash, fileHash) is true, and
    // null when none is.
    foreach (var item in downloads)
    {
        if (cs.anyof(item.FileHash, fileHash))
            return item;
    }

    return null;
}

public async Task<Vehicle> VehicleLoadMetadataOnly(mmConnection con, string identity)
{
    return await database.LoadAsync<Vehicle>(con, Top, identity, mmLoadOptions.MetadataOnly);
}

    public async Task VehicleDeleteAsync(mmConnection con, string identity)
    {
        // Builds the key by joining Top and identity with no separator in between.
        await database.DeleteAsync(con, Top + identity);
    }

    /// <summary>
    /// The metadata-only pair here and the full load and upsert at 75-76 use the same key, Top +
    /// identity + VEHICLE_EVALUATION; only the options differ.
    /// </summary>
    public async Task<VehicleEvaluation> VehicleLoadEvaluationMetadata(mmConnection con, string vehicleIdentity) => await database.LoadAsync<VehicleEvaluation>(con, Top + vehicleIdentity + Constants.VEHICLE_EVALUATION, mmLoadOptions.MetadataOnly);

    public async Task VehicleSaveEvaluationMetadata(mmConnection con, string vehicleIdentity, VehicleEvaluation eval) => await database.SaveAsync(con, Top + vehicleIdentity + Constants.VEHICLE_EVALUATION, eval, mmSaveOptions.MetadataOnly);


    public async Task<VehicleEvaluationOverview> VehicleLoadEvaluationOverview(mmConnection con, string vehicleIdentity) => await database.LoadAsync<VehicleEvaluationOverview>(con, Top + vehicleIdentity + Constants.VEHICLE_EVALUATION_OVERVIEW, mmLoadOptions.LoadAll);

    /// <summary>
    /// Upsert lets one call both create and replace the overview.
    /// </summary>
    public async Task VehicleSaveEvaluationOverview(mmConnection con, string vehicleIdentity, VehicleEvaluationOverview overview) => await database.SaveAsync(con, Top + vehicleIdentity + Constants.VEHICLE_EVALUATION_OVERVIEW, overview, mmSaveOptions.Upsert);

    public async Task<VehicleData> VehicleLoadData(mmConnection con, string vehicleIdentity) => await database.LoadAsync<VehicleData>(con, Top + vehicleIdentity + Constants.VEHICLE_DATA, mmLoadOptions.LoadAll);
    public async Task<VehicleEvaluation> VehicleLoadEvaluation(mmConnection con, string vehicleIdentity) => await database.LoadAsync<VehicleEvaluation>(con, Top + vehicleIdentity + Constants.VEHICLE_EVALUATION, mmLoadOptions.LoadAll);
    public async Task VehicleSaveEvaluationComplete(mmConnection con, string vehicleIdentity, VehicleEvaluation eval) => await database.SaveAsync(con, Top + vehicleIdentity + Constants.VEHICLE_EVALUATION, eval, mmSaveOptions.Upsert);

    public async Task<VehicleEvaluationContext> VehicleLoadEvaluationContextMetadata(mmConnection con, string vehicleIdentity) => await database.LoadAsync<VehicleEvaluationContext>(con, Top + vehicleIdentity + Constants.VEHICLE_EVALUATION_CONTEXT, mmLoadOptions.MetadataOnly);

    /// <summary>
    /// The message identity goes after VEHICLE_EVALUATION_MESSAGE, so each message has its own key
    /// under the vehicle.
    /// </summary>
    public async Task<MessageContext> VehicleMessageLoadContextMetadata(mmConnection con, string vehicleIdentity, string messageIdentity) => await database.LoadAsync<MessageContext>(con, Top + vehicleIdentity + Constants.VEHICLE_EVALUATION_MESSAGE + messageIdentity, mmLoadOptions.MetadataOnly);
    /// <summary>
    /// The storage key comes from ctx.Identity, so the context must carry its identity before
    /// saving, or it lands under a different key.
    /// </summary>
    public async Task VehicleMessageSaveContextMetadata(mmConnection con, string vehicleIdentity, MessageContext ctx) => await database.SaveAsync(con, Top + vehicleIdentity + Constants.VEHICLE_EVALUATION_MESSAGE + ctx.Identity, ctx, mmSaveOptions.MetadataOnly);

}
