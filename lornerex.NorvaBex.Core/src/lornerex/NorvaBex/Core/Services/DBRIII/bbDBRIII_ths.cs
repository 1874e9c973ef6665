/*
 * Runs a background task that owns a file-backed store, a card set and a download folder, and
 * keeps a lock-guarded list of running company jobs. Run must come first: it builds the store from
 * the guid, loads each stored company into the list and starts its job, and only then starts this
 * task's own loop. Companies added later are checked, saved and started under the lock. Removal
 * cancels a company and its downloader, waits for both to stop, drops it from the list and then
 * deletes its stored rows.
 */
using lornerex.App;
using lornerex.NorvaBex.Core.Services.DBRIII.Data;
using d;
using PCSC;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    public class bbDBRIII_ths : bbBackgroundTask_ths
    {
        /// <summary>
        /// Guards refFirmy for the snapshot reader, the count, PridejFirmu and the removal step of
        /// OdstranFirmu.
        /// </summary>
        readonly object refFirmyLock = new object();
        private DbrFileStore _QDB;
        internal DbrFileStore DB
        {
            get { return _QDB; }
            set { _QDB = value; }
        }
        private bbgCards _QCards;
        public bbgCards Cards
        {
            get { return _QCards; }
            set { _QCards = value; }
        }
        private string _QFolder;
        internal string Folder
        {
            get { return _QFolder; }
            private set { _QFolder = value; }
        }

        /// <summary>The folder downloaded files are saved to.</summary>
        internal string TachoDataPath => Folder;

        /// <summary>
        /// Each entry has already had Run called on it by the time it is in this list.
        /// </summary>
        private List<bbDBRIIIFirma_ths> refFirmy = new List<bbDBRIIIFirma_ths>();

        public static bbVersionText v012 = new bbVersionText("Optimalizace načítání dat karet", "Upravil Petr", "9.11.2024");
        public static bbVersionText v011 = new bbVersionText("Rozdělení karty šoféra na více podčástí", "Upravil Petr", "21.10.2024");
        public static bbVersionText v010 = new bbVersionText("Zobrazení statistiky stahovacího procesu", "Upravil Petr", "8.10.2024");
        public static bbVersionText v009 = new bbVersionText("Revize klíčových tabulek databáze", "Upravil Petr", "19.8.2024");
        public static bbVersionText v008 = new bbVersionText("Úprava chování pro novější verze dobytí", "Upravil Petr", "9.8.2024");
        public static bbVersionText v007 = new bbVersionText("Optimalizace načítání dat", "Upravil Petr", "9.8.2024");
        public static bbVersionText v006 = new bbVersionText("Řešení Exception při počátku stahování řidičské karty", "Upravil Petr", "8.8.2024");
        public static bbVersionText v005 = new bbVersionText("Vylepšení akcí v DBR firmy", "Upravil Petr", "7.8.2024");
        public static bbVersionText v004 = new bbVersionText("Oprava stálého zobrazení běžící akce, Oprava paralelního stažení stejného auta", "Upravil Petr", "9.5.2024");
        public static bbVersionText v003 = new bbVersionText("Úprava načítání dat z DB bez generického typu", "Upravil Petr", "24.3.2024");
        public static bbVersionText v002 = new bbVersionText("Inicializace paralelní", "Upravil Petr", "30.11.2023");
        public static bbVersionText v001 = new bbVersionText("Vychozí verze", "petr", "listopad 2023");

        public bbDBRIII_ths() : base(hb.돀돁()) { }

        /// <summary>
        /// The order matters: LoadFirmy reads companies from DB, so the store must exist first.
        /// Company jobs are started before this task's monitoring loop.
        /// </summary>
        internal void Run(bbgCards Cards, string guid, string foldername)
        {
            DB = new DbrFileStore(guid);
            this.Cards = Cards;
            Folder = foldername;
            LoadFirmy();
            base.Run(); // task go
        }

        /// <summary>Run under the name the services start it by.</summary>
        internal void Start(bbgCards Cards, string guid, string foldername) => Run(Cards, guid, foldername);

        public bbDBRIIIFirma_ths[] FirmyGet()
        {
            lock (refFirmyLock)
            {
                // Returns a copy, so callers can iterate while other threads add or remove
                // companies.
                return refFirmy.ToArray();
            }
        }

        public int FirmyCount
        {
            get
            {
                lock (refFirmyLock)
                {
                    return refFirmy.Count;
                }
            }
        }

        /// <summary>
        /// The new job wraps an empty record and is neither saved nor listed until it is passed to
        /// PridejFirmu.
        /// </summary>
        public bbDBRIIIFirma_ths NovaFirma()
        {
            lock (refFirmyLock)
            {
                return new bbDBRIIIFirma_ths(this, new bbDBRIII_FIRMA());
            }
        }

        public void PridejFirmu(bbDBRIIIFirma_ths nova)
        {
            lock (refFirmyLock)
            {
                // The duplicate checks, save, add and start all run under one lock. Two concurrent
                // adds with the same ID or server user therefore cannot both pass.
                if (refFirmy.Exists(x => x.ID_DBRIII_FIRMA == nova.ID_DBRIII_FIRMA)) throw new Exception(hb.돀뎶());
                if (refFirmy.Exists(x => x.ServerUser == nova.ServerUser)) throw new Exception(hb.돀뎈() + nova.ServerUser + hb.돀뎞());

                // The company is saved before it is listed. If DBUpdate throws, nothing is added
                // or started.
                nova.DBUpdate();
                refFirmy.Add(nova);
                nova.Run();
            }
        }

        private void LoadFirmy()
        {
            foreach (bbDBRIII_FIRMA firma in DB.GetCompanies())
            {
                AddFirma(firma);
            }
        }

        /// <summary>
        /// No duplicate check and no save here, because these records come from the store itself.
        /// </summary>
        private void AddFirma(bbDBRIII_FIRMA dbfirma)
        {
            var inst = new bbDBRIIIFirma_ths(this, dbfirma);
            refFirmy.Add(inst);
            inst.Run();
        }

        /// <summary>
        /// Cancels the downloader and the company job, then polls once a second. The loop ends
        /// once both report terminated.
        /// </summary>
        public async Task OdstranFirmu(bbDBRIIIFirma_ths firma, int timeoutSec = 120)
        {
            firma.Downloader.Cancel();
            firma.Cancel();
            while (!firma.Downloader.IsTerminated || !firma.IsTerminated)
            {
                await Task.Delay(1000);
                // The post-decrement compares the old value. With the default of 120, the check
                // first succeeds on the 122nd one-second pass, so it throws after about 122
                // seconds. In that case the company stays in the list and in the store.
                if (timeoutSec-- < 0) throw new Exception(hb.돒뎓());
            }

            lock (refFirmyLock)
                refFirmy.Remove(firma);

            // The company's rows (its vehicles and cards below it) are deleted only after it has left the list.
            DB.DeleteCompany(firma.ID_DBRIII_FIRMA);
        }

        public List<bbDBRIII_VOZIDLO_DATA> LoadVozidloData(bbDBRIIIVozidlo_ths vozidlo, DateTime startdate)
        {
            // Looks rows up by the owning company's ID together with the vehicle's ID, keeping
            // those from startdate on.
            return DB.GetVehicleDataSince(vozidlo.Firma.ID_DBRIII_FIRMA, vozidlo.ID_DBRIII_VOZIDLO, startdate);
        }

        public List<bbDBRIII_KARTA_DATA> LoadKartaData(bbDBRIIIKarta_ths karta, DateTime startdate)
        {
            // Works the same way for cards: it uses the company ID plus the card ID, filtered from
            // startdate.
            return DB.GetCardDataSince(karta.Firma.ID_DBRIII_FIRMA, karta.ID_DBRIII_KARTA, startdate);
        }

        // task :)
        protected override async Task Work()
        {
            Progress.WriteMessage(hb.돒덵(), ConsoleColor.White);
            while (!Progress.CancelRequest)
            {
                // Writes private memory, thread count and handle count every ten seconds.
                // Cancellation is only seen after each delay, so stopping can take up to ten
                // seconds.
                Progress.WriteMessage(hb.돒돒() + Process.GetCurrentProcess().PrivateMemorySize64.ToString() + hb.돒돔() + Process.GetCurrentProcess().Threads.Count.ToString() + hb.돒돢() + Process.GetCurrentProcess().HandleCount.ToString(), ConsoleColor.White);
                await Task.Delay(10000);
            }
            Progress.WriteMessage(hb.돒뎴(), ConsoleColor.White);
        }

    }
}
