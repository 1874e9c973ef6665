using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using lornerex.App.SmartCard;
using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;



namespace 돛
{
    partial class 돝
    {
        public async Task VehicleSaveDocuments(string OPERLOC, VehicleDocuments Documents)
        {
            using (mmConnection connection = await dbc.OpenConnectionAsync())
            {
                await connection.BeginTransactionAsync();
                //﻿1 - Query the Vehicle MetaData 

                var vehicle = await dbc.VehicleLoadMetadataOnly(connection, OPERLOC);
                if (vehicle == null)
                    throw new Exception($"Vehicle {OPERLOC} not Found!.");

                //2 Set the Documents object 

                vehicle.Documents = Documents;

                //3 - Save the Metadata
                await dbc.VehicleSave(connection, vehicle, mmSaveOptions.MetadataOnly);

                await connection.CommitAsync();
            }

            // loading a new connection temporarily locks the connection resource. will cause an exception if left in the original using() block
            await dbh.돎().덷(OPERLOC);
        }
        public async Task<List<Vehicle_Download>> GetVehicleDownloads(string location, DateTime eventuploadstarttime, DateTime eventuploadendtime)
        {
            using (mmConnection connection = await dbc.OpenConnectionAsync())
            {
                var values = (await dbc.GetVehicle_Downloads(connection, location)).Where(dow =>
                 !(dow.FileUploadEndTime is DateTime t && t < new DateTime(2000, 1, 1)));

                return 덷<Vehicle_Download>(values, (vd) => vd.UploadAvailableTime, eventuploadstarttime, eventuploadendtime);
            }
        }
        public async Task<Vehicle_Download?> VehicleLoadDownload(string operloc, string fileName)
        {
            using (mmConnection connection = await dbc.OpenConnectionAsync())
            {
                return await dbc.VehicleLoadDownload(connection, operloc, fileName);
            }
        }
        public async Task<lornerex.NorvaBex.API.Interface.FileInfo> ExtractVehicleDownload(string downloadFileName, string destPath)
        {
            var values = await VehicleLoadDownload(downloadFileName, destPath);
            if (values == null || values.Data == null || values.Data.Length == 0)
                throw new Exception($"file not Found in OPERLOC!.");

            var values2 = dbd.덷(new lornerex.NorvaBex.API.Interface.FileData(values.FileName, values.Data), new 뎨.ep() { 덷 = true });
            return values2;

        }

        public async Task<List<VehicleDownloadFileInfo>?> GetVehicleDownloadsInfo(string c_vin)
        {
            using (mmConnection connection = await dbc.OpenConnectionAsync())
            {
                var values = (await dbc.VehicleLoadDownloadsInfo(connection, c_vin))
                    .Select(v =>
                    new VehicleDownloadFileInfo(
                        v.OPERLOC,
                        v.C_VIN,
                        v.Event_Name,
                        v.Event_Type,
                        v.Model,
                        v.RefferedLocationWithHashTags,
                        v.User_Id,
                        v.DownloadDate,
                        v.FileCreateTime,
                        v.FileName,
                        v.FileSize,
                        v.FileUploadEndTime,
                        v.FileUploadStartTime,
                        v.UploadAvailableTime,
                        null,
                        0))
                    .OrderByDescending(v => v.FileCreateTime).ToList();

                return values;
            }
        }
        public async Task<Vehicle?> LoadVehicle(string OPERLOC, bool checkAvailable, bool loadData, bool loadEvaluation)
        {
            if (checkAvailable)
            {
                if (!await 돎(OPERLOC, 20))
                    throw new Exception("Vehicle check failed!.");
            }

            using (mmConnection connection = await dbc.OpenConnectionAsync())
            {
                var vehicle = await dbc.VehicleLoadMetadataOnly(connection, OPERLOC);
                if (vehicle == null)
                    return null;

                if (loadData)
                    vehicle.VehicleData = await dbc.VehicleLoadData(connection, OPERLOC);

                if (loadEvaluation)
                {
                    vehicle.Evaluation = await dbc.VehicleLoadEvaluation(connection, OPERLOC);
                    if (vehicle.Evaluation != null)
                        await 돎(connection, OPERLOC, vehicle.Evaluation);

                    덷(vehicle);
                }

                return vehicle;
            }
        }
        public async Task API_VehicleMessageSetState(API_VehicleMessageSetState_Request request)
        {
            using (mmConnection connection = await dbc.OpenConnectionAsync())
            {
                MessageContext? param;
                foreach(var uid in request.Req.COMM_UID)
                {
                    param = await dbc.MessageContextLoad(connection, uid);

                    await 돎(connection, param, docMessageText.STATE_CODE_SUCCESS, returnMessage: false);
                }
            }
        }
    }
}
