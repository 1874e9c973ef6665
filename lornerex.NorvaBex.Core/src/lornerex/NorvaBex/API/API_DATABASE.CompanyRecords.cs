/*
 * Opens a company's database context and gives it methods that read and write records under that
 * company. DatabaseLoadAsync runs in one transaction: it saves the root and company paths, loads
 * the company or, for admins, creates it, logs the user in, and then commits. The API_DATABASE it
 * returns keeps Db and CompanyPath. Every method after it builds its path from CompanyPath and
 * uses the connection the caller passes in.
 */
using lornerex.App.ReporterEngine;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.API
{
    public partial class API_DATABASE
    {
        //########################################################################################################

        public static async Task<API_DATABASE> DatabaseLoadAsync(string CompanyID, mmDB _db, bool IsAdmin = false, string UserIdentity = "", string UserPassword = "")
        {
            // CompanyID is passed by ref, so the paths and company lookup below use whatever value
            // the validation leaves in it.
            ValidateCompanyID(ref CompanyID);

            using (var cnn = await _db.OpenConnectionAsync())
            {
                var result = new API_DATABASE
                {
                    Db = _db,
                    CompanyID = CompanyID,

                    //#################################################################

                    RootPath = d.hb.돔뎐(),
                    CompanyPath = d.hb.돔돁() + CompanyID
                };

                // The path saves, the company creation and the login all share this transaction;
                // if any of them throws, CommitAsync is never reached.
                await cnn.BeginTransactionAsync();

                await _db.SaveAsync(cnn, result.RootPath, true, true);
                await _db.SaveAsync(cnn, result.CompanyPath, true, true);
                // This company sub-path is the same one Load_User reads users from.
                await _db.SaveAsync(cnn, result.CompanyPath + d.hb.돔뎶(), true, true);
                await _db.SaveAsync(cnn, result.CompanyPath + d.hb.돔뎤(), true, true);
                await _db.SaveAsync(cnn, result.CompanyPath + d.hb.돔뎈(), true, true);

                var company = await result.CompanyLoad(cnn, CompanyID);

                if (null == company)
                {
                    // A non-admin cannot open a company that does not exist yet. An admin gets a
                    // new company whose only field set is Identity.
                    if (!IsAdmin)
                        throw new Exception(d.hb.돔뎞());

                    company = new Company { Identity = CompanyID };

                    await result.CompanySave(cnn, company);
                }

                // Login runs last, so a login that throws leaves the new company and paths
                // uncommitted.
                await result.UserLoginAsync(cnn, UserIdentity, UserPassword, IsAdmin);

                await cnn.CommitAsync();

                return result;
            }
        }

        //########################################################################################################

        //Read
        public async Task<List<Vehicle_Download>> Load_Vehicle_Download(string StatusDetailIdentity, mmConnection cnn)
        {
            // The path is CompanyPath, a fixed segment, StatusDetailIdentity and a second segment;
            // LoadAsync with Complete returns all records under it as a list.
            var qr = new mmQuery()
                .From(CompanyPath + d.hb.돔뎯() + StatusDetailIdentity + d.hb.돔뎊());

            var Result = await Db.LoadAsync<Vehicle_Download>(cnn, qr, mmLoadOptions.Complete);

            return Result;
        }

        //Read
        public async Task<Holidays> LoadHolidays(mmConnection cnn)
        {
            var Result = await Db.LoadAsync<Holidays>(cnn, CompanyPath, d.hb.돔뎸(), (mmLoadOptions)null);

            // A missing record gives an empty Holidays rather than null; the other loaders here
            // return LoadAsync's result unchanged.
            return Result ?? new Holidays();
        }

        //Write
        public async Task SaveHolidays(mmConnection cnn, Holidays objHolidays)
        {
            await Db.SaveAsync(cnn, CompanyPath, (object)objHolidays, mmSaveOptions.Upsert);
        }

        //Read
        public async Task<MessageContext> LoadAppErrList(mmConnection cnn, string Column, string Identity)
        {
            mmLoadOptions loadOption = mmLoadOptions.MetadataOnly;

            // SaveAppErrList builds this same path from Column and also uses MetadataOnly, so a
            // record saved there is read back with the same Column and Identity.
            var Result = await Db.LoadAsync<MessageContext>(cnn, CompanyPath + d.hb.돔뎩() + Column + d.hb.돔뎕(), Identity, loadOption);

            return Result;
        }

        //Write
        public async Task SaveAppErrList(mmConnection cnn, string Column, MessageContext oMC)
        {
            mmSaveOptions saveOption = mmSaveOptions.MetadataOnly;

            await Db.SaveAsync(cnn, CompanyPath + d.hb.돔뎩() + Column + d.hb.돔뎕(), (object)oMC, saveOption);
        }


        //Read
        public async Task<SettingRecord> LoadSetting(mmConnection cnn, SettingScope scope, string Identity, string Key)
        {
            // SaveSetting writes to the same SettingPath with Upsert, and Key picks one record
            // within that path.
            var Result = await Db.LoadAsync<SettingRecord>(cnn, SettingPath(scope, Identity), Key, (mmLoadOptions)null);

            return Result;
        }

        //Write
        public async Task SaveSetting(mmConnection cnn, SettingScope scope, string Identity, SettingRecord objSetting)
        {
            await Db.SaveAsync(cnn, SettingPath(scope, Identity), (object)objSetting, mmSaveOptions.Upsert);
        }

        //########################################################################################################

        public async Task<CompanyUser> Load_User(mmConnection cnn, string Identity)
        {
            var obj = await Db.LoadAsync<CompanyUser>(cnn, CompanyPath + d.hb.돔뎶(), Identity, (mmLoadOptions)null);

            return obj;
        }
    }
}
