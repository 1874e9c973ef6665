using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    /// <summary>
    /// The commander's jobs the company and downloader tasks call, and the names its other partial
    /// files use for its parts: the DBR-00 web service (units below DBR01_INDEX_START) and the
    /// DBR-01 server (units from it on) answer the same calls, so each call goes to the one the
    /// unit's index names.
    /// </summary>
    public partial class bbDBRIII_Commander
    {
        private lornerex.App.bbAppProgress_ths _reporter => _pr;
        private lornerex.App.bbAppProgress_ths progress => _pr;
        private bbDBR00_Commander _dbr00Api => mDBR00;
        private bbDBR01_Commander _dbr01Api => mDBR01;
        private bbDBR00_Commander cardApi => mDBR00;
        private bbDBR01_Commander tachographApi => mDBR01;

        public Task DBR_Write(VehicleInfo vehicle, string command) => mDBR00.DBR_Write(vehicle, command);

        public Task<string> DBR_Read(VehicleInfo vehicle, int refreshSec, int timeoutSec) => mDBR00.DBR_Read(vehicle, refreshSec, timeoutSec);

        public Task DBR_Unlock(VehicleInfo vehicle) => mDBR00.DBR_Unlock(vehicle);

        /// <summary>Sends raw bytes (an ATR, a card's answer, a download command) to the unit.</summary>
        public Task DBR_Write(VehicleInfo vehicle, byte[] bytes) => DBR_SendCommandOnly(vehicle, bytes);

        /// <summary>The unit's value (state) as its server keeps it.</summary>
        public async Task<ReadResult> DBR_Read(string serverUser, string serverPassword, int index)
        {
            if (index >= DBR01_INDEX_START)
                return await mDBR01.API_Read(serverUser, serverPassword, index);
            return await mDBR00.API_Read(serverUser, serverPassword, index);
        }

        /// <summary>Sets the unit's value (a command for it) on its server.</summary>
        public async Task DBR_Write(string serverUser, string serverPassword, int index, string value)
        {
            if (index >= DBR01_INDEX_START)
                await mDBR01.API_Write(serverUser, serverPassword, index, value);
            else
                await mDBR00.API_Write(serverUser, serverPassword, index, value);
        }

        public Task<ReadResult> ReadStatus(string serverUser, string serverPassword, int index) => DBR_Read(serverUser, serverPassword, index);

        /// <summary>A file the unit left in its company's folder on the server.</summary>
        public async Task<byte[]> GetFile(string serverUser, string serverPassword, int index, string fileName)
        {
            if (index >= DBR01_INDEX_START)
                return await mDBR01.API_DownloadFile(serverUser, serverPassword, index, fileName);
            return await mDBR00.API_DownloadFile(serverUser, serverPassword, index, fileName);
        }

        /// <summary>Asks a sleeping or stuck unit to report (the given command as its value).</summary>
        public Task AskAlive3Packs(string serverUser, string serverPassword, int index, string command) => DBR_Write(serverUser, serverPassword, index, command);

        /// <summary>
        /// One reply of the unit during a download: its status and the card command (hex) it
        /// relays.
        /// </summary>
        private async Task<APDU> DBR_APDU_Read(VehicleInfo vehicle)
        {
            CommandReply reply = await DBR_WaitAndReadAsync(vehicle);
            return new APDU(reply.Command(), reply.Data());
        }

        /// <summary>Passes a command the unit relays to the company card and returns the card's answer.</summary>
        private byte[] DBR_APDU_Write(App.SmartCard.bbSmartCard card, bbDBRIIIVozidlo_ths vehicle, int protocol, APDU apdu) => SCR_Read(card, vehicle, protocol, apdu);

        /// <summary>Downloads from the unit what the condition asks for, authenticated by the company card in the reader.</summary>
        internal Task ReadData(string reader, bbDBRIIIVozidlo_ths vozidlo, GetDataCondition condition) => Download(vozidlo, reader, new DbrTypes.FinalCommand(condition));

        /// <summary>
        /// What a download asks of the unit, under the downloader's names: a download selection
        /// (overview, activities from a period start to its end, events and faults, detailed
        /// speed, technical data, the cards in slots 1 and 2).
        /// </summary>
        internal class GetDataCondition : global::덷.DownloadSelection
        {
            public bool Overwiev { get => Overview; set => Overview = value; }
            public bool Events { get => EventsAndFaults; set => EventsAndFaults = value; }
            public bool Technical { get => TechnicalData; set => TechnicalData = value; }
            public bool Speed { get => DetailedSpeed; set => DetailedSpeed = value; }
            public bool Slot1 { get => CardDownloadDriverSlot; set => CardDownloadDriverSlot = value; }
            public bool Slot2 { get => CardDownloadCodriverSlot; set => CardDownloadCodriverSlot = value; }

            /// <summary>Periods are months as yyyyMM: from the first day of the first to the first day after the second.</summary>
            public void SetRange(int periodStart, int periodEnd)
            {
                SetRange(new DateTime(periodStart / 100, periodStart % 100, 1));
                SetRangeEnd(new DateTime(periodEnd / 100, periodEnd % 100, 1).AddMonths(1));
            }

            /// <summary>The start of the activity period (a period start entry).</summary>
            public void SetRange(DateTime dayStart) => SetDate(2, dayStart);

            /// <summary>The end of the activity period (a period end entry).</summary>
            public void SetRangeEnd(DateTime dayEnd) => SetDate(3, dayEnd);

            private void SetDate(byte kind, DateTime time)
            {
                ActivityDates.RemoveAll(entry => entry.Kind == kind);
                var entry = new global::덷.ActivityDateEntry { Kind = kind };
                entry.Time.Value = DateTime.SpecifyKind(time, DateTimeKind.Utc);
                ActivityDates.Add(entry);
            }

            public new bool IsEmpty => base.IsEmpty();
        }
    }
}

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    public partial class bbDBRIII_Commander
    {
        public partial class bbDBR00_Commander
        {
            /// <summary>The web client of the DBR-00 service.</summary>
            private lornerex.NorvaBex.Tools.bbWebClient bjt => _web;
        }
    }

    /// <summary>
    /// Which server generation a company's units use: DBR_Version is DATABASE_VERSION (DBR-01)
    /// unless set otherwise.
    /// </summary>
    public class DB_DBRIII_VANInfos_ths
    {
        public const int DATABASE_VERSION = 1;

        public int DBR_Version { get; set; } = DATABASE_VERSION;
    }
}
