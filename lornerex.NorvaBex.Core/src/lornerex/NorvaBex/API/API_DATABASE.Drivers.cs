/*
 * Loads and saves driver records and driver evaluations in the store, building each location from
 * CompanyPrefix, values from d.hb and, for per-driver data, the id. The evaluation, its overview
 * and its regulation evaluations all start from CompanyPrefix + d.hb.돔뎩() + id, so a save and a
 * later load with the same id reach the same place. Load and save options decide whether blobs,
 * objects or folders go along with the metadata. Two private helpers take store locks under their
 * own prefixes.
 */
using System;
using System.Threading.Tasks;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API;

public partial class API_DATABASE
{
    #region TESTPLANBUILDER

    public async Task<DriverEvaluation?> getDriverEvaluation(mmConnection connection, string id)
    {
        // Uses MetadataOnly, unlike the overview load, which uses Complete.
        return await store.LoadAsync<DriverEvaluation>(connection, CompanyPrefix + d.hb.돔뎩() + id, d.hb.돔뎀(), mmLoadOptions.MetadataOnly);
    }

    public async Task<DriverEvaluationOverview?> getDriverEvaluationOverview(mmConnection connection, string id)
    {
        // The overview location is the evaluation location with d.hb.돔뎍() appended, the same
        // string saveDriverEvaluationOverview writes to.
        return await store.LoadAsync<DriverEvaluationOverview>(connection, CompanyPrefix + d.hb.돔뎩() + id + d.hb.돔뎍(), d.hb.돔뎗(), mmLoadOptions.Complete);
    }

    public async Task<Driver?> getDriver(mmConnection connection, string id)
    {
        // Null options leave loading behaviour to the store's default.
        return await store.LoadAsync<Driver>(connection, CompanyPrefix + d.hb.돔뎤(), id, null);
    }

    public async Task<System.Collections.Generic.List<DriverRegulationEvaluation>?> getDriverRegulationEvaluations(mmConnection connection, string id)
    {
        // Queries everything under the evaluation location extended by d.hb.돔뎱(), so it returns a
        // list rather than one object.
        return await store.LoadAsync<DriverRegulationEvaluation>(connection, mmQuery.Builder().From(CompanyPrefix + d.hb.돔뎩() + id + d.hb.돔뎱()), mmLoadOptions.MetadataOnly);
    }

    public async Task<Driver?> GET_DRIVER_WITHOUT_BLOB(mmConnection connection, string id)
    {
        // Metadata-only, limited by WithFolders to the single folder d.hb.돔뎠().
        mmLoadOptions options = mmLoadOptions.MetadataOnly.WithFolders(new string[] { d.hb.돔뎠() });
        return await store.LoadAsync<Driver>(connection, CompanyPrefix + d.hb.돔뎤(), id, options);
    }

    public async Task UPDATE_DRIVER_WITHOUT_BOLB_PHOTO(mmConnection connection, Driver driver, mmSaveOptions? options = null)
    {
        // The default skips blobs, objects and folders; any options the caller passes replace this
        // default entirely.
        options ??= mmSaveOptions.Builder().WithBlobs(mmSaveBehavior.Skip).WithObjects(mmSaveBehavior.Skip).WithFolders(mmSaveBehavior.Skip);
        await store.SaveAsync(connection, CompanyPrefix + d.hb.돔뎤(), driver, options);
    }

    public async Task saveDriverEvaluation(mmConnection connection, string id, DriverEvaluation evaluation)
    {
        // FullSync here, while the overview save uses MetadataOnly.
        await store.SaveAsync(connection, CompanyPrefix + d.hb.돔뎩() + id, evaluation, mmSaveOptions.FullSync);
    }

    public async Task saveDriverRegulationEvaluation(mmConnection connection, string id, DriverEvaluation evaluation)
    {
        await store.SaveAsync(connection, CompanyPrefix + d.hb.돔뎩() + id, evaluation, mmSaveOptions.MetadataOnly);
    }

    public async Task saveDriverEvaluationOverview(mmConnection connection, string id, DriverEvaluationOverview overview)
    {
        await store.SaveAsync(connection, CompanyPrefix + d.hb.돔뎩() + id + d.hb.돔뎍(), overview, mmSaveOptions.MetadataOnly);
    }

    public async Task<System.Collections.Generic.List<Driver>?> getDrivers(mmConnection connection)
    {
        // Reads from CompanyPrefix + d.hb.돔돠(), not from the location getDriver uses.
        return await store.LoadAsync<Driver>(connection, new mmQuery().From(CompanyPrefix + d.hb.돔돠()), mmLoadOptions.MetadataOnly);
    }

    #endregion

    #region PRIVATES
    private async Task<mmLock> acquireLockAsync(string key, TimeSpan? timeout = null)
    {
        return await store.LockAcquireAsync(CompanyPrefix + d.hb.돔덽(), key, timeout);
    }

    private async Task<mmLock> acquireTimedLockAsync(string key)
    {
        // Differs from acquireLockAsync in its prefix and its fixed 30-second timeout.
        return await store.LockAcquireAsync(CompanyPrefix + d.hb.돔뎏(), key, TimeSpan.FromSeconds(30));
    }
    #endregion

}
