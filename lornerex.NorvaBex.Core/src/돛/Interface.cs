/*
 * Exposes agent operations for reports, settings, user profiles, login and vehicle archiving as
 * async methods. Every method except the report one opens its own database connection and disposes
 * it when the method ends. The write methods begin a transaction, load or build a record, save it
 * and then commit. An exception thrown before the commit skips it. Archiving also refreshes the
 * current vehicle list once the connection is closed.
 */
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;
using System;
using System.Threading.Tasks;

namespace 돛
{
    partial class 돝
    {
        public async Task Services_Agent_Report(
            string origin,
            API_ReportBuild_Request request)
        {
            // Only the token, request ID, report ID and parameters are taken from the request and
            // passed on with the origin; no connection is opened here.
            await dbg.EnqueueReport(origin, d.hb.돔뎬(), request.Token, request.RequestID, request.ReportID, request.Params);
        }

        public async Task<SettingRecord> Services_Agent_Setting_Load(SettingScope scope, string key, string subKey = "")
        {
            // Reads open no transaction; the connection is disposed after SettingLoad completes.
            using var posConnection = await bmNorvaBexDB.OpenConnectionAsync();

            return await bmNorvaBexDB.SettingLoad(posConnection, scope, key, subKey);
        }

        public async Task Services_Agent_Setting_Save(SettingScope scope, string key, SettingRecord record)
        {
            using var posConnection = await bmNorvaBexDB.OpenConnectionAsync();

            await posConnection.BeginTransactionAsync();

            await bmNorvaBexDB.SettingSave(posConnection, scope, key, record);

            await posConnection.CommitAsync();
        }

        public async Task Services_Agent_User_Info(string userId, string fullName = "", string position = "", string password = "")
        {
            using var posConnection = await bmNorvaBexDB.OpenConnectionAsync();

            await posConnection.BeginTransactionAsync();

            var user = await bmNorvaBexDB.UserLoad(posConnection, userId);

            // A missing user throws here, so nothing is saved or committed.
            if (user == null) throw new Exception(d.hb.돔뎖() + userId + d.hb.돔덯());

            // Both fields are always overwritten, so calling with the defaults clears them to
            // empty strings, while an empty password leaves the stored one unchanged.
            user.FullName = fullName;
            user.Position = position;
            // A new password is stored the way the login stores and checks it (UserLoginAsync).
            if (!string.IsNullOrEmpty(password)) user.Set(user.Identity, password);

            await bmNorvaBexDB.UserSave(posConnection, user);

            await posConnection.CommitAsync();
        }

        public async Task<CompanyUser> Services_Agent_User_Info_Load(string userId)
        {
            using var posConnection = await bmNorvaBexDB.OpenConnectionAsync();

            var user = await bmNorvaBexDB.UserLoad(posConnection, userId);
            // 민감 정보 제외
            return user != null ? new CompanyUser() { Identity = user.Identity, FullName = user.FullName, Position = user.Position } : null;
        }

        public async Task Services_Agent_Login_Account(string account, string password, bool keepSession) // 계정로그인
        {
            using var posConnection = await bmNorvaBexDB.OpenConnectionAsync();

            // No transaction is opened, and nothing is returned.
            await bmNorvaBexDB.UserLoginAsync(posConnection, account, password, keepSession);
        }

        public async Task Services_Agent_Account_Archive(string vehicleId, bool archived)
        {
            using (var posConnection = await bmNorvaBexDB.OpenConnectionAsync())
            {
                await posConnection.BeginTransactionAsync();

                var vEquipment = await bmNorvaBexDB.VehicleLoadMetadataOnly(posConnection, vehicleId);

                if (vEquipment == null) throw new Exception(d.hb.돔덴() + vehicleId + d.hb.돏돘());

                vEquipment.Archived = archived;
                // For example, archived=false resets the time to DateTime.MinValue, while
                // archived=true stamps the current UTC time.
                vEquipment.ArchivedTime = archived ? DateTime.UtcNow : DateTime.MinValue;

                await bmNorvaBexDB.VehicleSave(posConnection, vEquipment, mmSaveOptions.MetadataOnly);

                await posConnection.CommitAsync();
            }

            // This runs only after the using block has committed and closed the connection, so any
            // earlier exception skips the refresh.
            await _Agent_Vehicles.Current().Refresh(vehicleId);
        }
    }
}
