/*
 * Reads, saves and deletes user and vehicle records through this class's Database object, using a
 * connection the caller supplies. Each location is built by joining ColName with more strings, and
 * for vehicle data with the localid, so records for one vehicle sit under a shared prefix.
 * Authentication loads a user by identity, can create the user with a hashed password, and then
 * checks the password against the stored hash. Vehicle loads choose either full content
 * (mmLoadOptions.Complete) or metadata only.
 */
using lornerex.App;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.API
{
    public partial class API_DATABASE
    {
        /// <summary>
        /// Checks run in a fixed order: empty identity, then the password with bounds 5 and 128,
        /// then lookup, then verification. Each failure throws, so returning without an exception
        /// means success. A user created here is still verified, against the hash just produced.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async Task UserAuthenticate(mmConnection connection, string identity, string password, bool createIfMissing = false)
        {
            if (string.IsNullOrEmpty(identity))
                throw new Exception(d.hb.돔뎌());

            String_Extensions.Check_Password(password, 5, 128, d.hb.돔뎒());

            var user = await UserLoad(connection, identity);
            if (user == null)
            {
                // With createIfMissing false, an unknown identity throws before any password
                // comparison.
                if (!createIfMissing)
                    throw new Exception(d.hb.돔덲());

                user = new CompanyUser
                {
                    Identity = identity,
                    Password = bbApp.Crypto.HashPassword(password),
                };

                // The record is saved before verification, so it stays stored even if the check
                // below throws.
                await UserSave(connection, user);
            }

            // The stored value is a hash, so the check uses VerifyPassword rather than comparing
            // strings.
            if (!bbApp.Crypto.VerifyPassword(password, user.Password))
                throw new Exception(d.hb.돔뎁());
        }
        public async Task<List<CompanyUser>> UserLoad(mmConnection connection)
        {
            // The query has no filter, so every record at this location is returned.
            var query = new mmQuery().From(ColName + d.hb.돔돧());
            var users = await Database.LoadAsync<CompanyUser>(connection, query, null);
            return users;
        }
        public async Task UserDelete(mmConnection connection, string identity)
        {
            // The identity is the key of the record that is removed.
            await Database.DeleteAsync(connection, ColName + d.hb.돔뎶(), identity);
        }

        public async Task<VehicleData> Vehicle_Load(mmConnection connection, string localid)
        {
            var myel = mmLoadOptions.Complete;
            VehicleData mdat = await Database.LoadAsync<VehicleData>(connection, ColName + d.hb.돔뎯() + localid, d.hb.돔뎉(), myel);
            return mdat;
        }

        public async Task<Vehicle_Download> Vehicle_Download_Load(mmConnection connection, string localid, string identity)
        {
            // A single download is keyed by the user's identity under the vehicle's location.
            Vehicle_Download mdat = await Database.LoadAsync<Vehicle_Download>(connection, ColName + d.hb.돔뎯() + localid + d.hb.돔덺(), identity, mmLoadOptions.Complete);
            return mdat;
        }

        public async Task<List<Vehicle_Download>> Vehicle_Download_LoadMetaData(mmConnection connection, string localid)
        {
            // MetadataOnly leaves the content of each download entry unread.
            var q = new mmQuery().From(ColName + d.hb.돔뎯() + localid + d.hb.돔뎊());
            var mdat = await Database.LoadAsync<Vehicle_Download>(connection, q, mmLoadOptions.MetadataOnly);
            return mdat;
        }

        public async Task<VehicleEvaluation> LoadEvaluation(mmConnection connection, string localid)
        {
            VehicleEvaluation morder = await Database.LoadAsync<VehicleEvaluation>(connection, ColName + d.hb.돔뎯() + localid, d.hb.돔뎀(), mmLoadOptions.Complete);
            return morder;
        }

        public async Task<VehicleEvaluationContext> LoadEvaluationContext(mmConnection connection, string localid)
        {
            // Loads metadata plus the named folder, a middle ground between the two plain load
            // options.
            VehicleEvaluationContext morder = await Database.LoadAsync<VehicleEvaluationContext>(connection, ColName + d.hb.돔뎯() + localid, d.hb.돔덭(), mmLoadOptions.MetadataOnly.WithFolders(d.hb.돔덶()));
            return morder;
        }
        public async Task<VehicleEvaluation> LoadEvaluationMetadata(mmConnection connection, string localid)
        {
            // Same location and key as LoadEvaluation, but reads only metadata.
            VehicleEvaluation evaluation = await Database.LoadAsync<VehicleEvaluation>(connection, ColName + d.hb.돔뎯() + localid, d.hb.돔뎀(), mmLoadOptions.MetadataOnly);
            return evaluation;
        }

        public async Task<VehicleEvaluationOverview> LoadEvaluationOverview(mmConnection connection, string localid)
        {
            VehicleEvaluationOverview overview = await Database.LoadAsync<VehicleEvaluationOverview>(connection, ColName + d.hb.돔뎯() + localid + d.hb.돔뎍(), d.hb.돔뎗(), mmLoadOptions.Complete);
            return overview;
        }

        public async Task<Vehicle> LoadVehicleMetadata(mmConnection connection, string id)
        {
            // Passes null load options, unlike the vehicle loads above, which state Complete or
            // MetadataOnly.
            var vehicle = await Database.LoadAsync<Vehicle>(connection, ColName + d.hb.돔뎈(), id, null);
            return vehicle;
        }
    }
}
