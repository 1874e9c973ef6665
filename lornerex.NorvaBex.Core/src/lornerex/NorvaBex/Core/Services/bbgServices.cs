/*
 * Lazily created single instance that builds the card polling task, a card watcher tied to it, the
 * directory watcher task and the DBR service, and exposes Cards and DBR. ConfigureFiles forwards
 * the folders to the directory task. Start runs the card and directory tasks and starts DBR with
 * the same cards object.
 */
using lornerex.NorvaBex.Core.Internal;

namespace lornerex.NorvaBex.Core.Services
{
    public class bbgServices
    {
        /// <summary>
        /// Set on the first read of Current; the private constructor leaves that getter as the only
        /// way to build one.
        /// </summary>
        static bbgServices wCurrent;

        public static bbgServices Current
        {
            get
            {
                if (wCurrent == null)
                {
                    wCurrent = new bbgServices();
                }

                return wCurrent;
            }
        }

        private readonly bbgCards cards = null;

        public bbgCards Cards
        {
            get
            {
                return this.cards;
            }
        }

        private readonly bbgCardWatcher CardWatcher = null;

        private bbgCardWatcher GetCardWatcher()
        {
            return this.CardWatcher;
        }

        private readonly bbgDirectoryWatchers bbgDirectoryWatchers = null;

        private bbgDirectoryWatchers GetDirectoryWatcher()
        {
            return this.bbgDirectoryWatchers;
        }

        private readonly DBRIII.bbDBRIII_ths dbr = null;

        public DBRIII.bbDBRIII_ths DBR
        {
            get
            {
                return this.dbr;
            }
        }

        /// <summary>
        /// Cards must exist before the card watcher, which keeps that reference for its polling.
        /// </summary>
        private bbgServices()
        {
            this.cards = new bbgCards();

            this.CardWatcher = new bbgCardWatcher(this.Cards);

            this.bbgDirectoryWatchers = new bbgDirectoryWatchers();

            this.dbr = new DBRIII.bbDBRIII_ths();
        }

        public void ConfigureFiles(string[] scannedFolders)
        {
            this.GetDirectoryWatcher().Configure(scannedFolders);
        }

        /// <summary>
        /// Folders passed to ConfigureFiles before this call are used from the first directory
        /// cycle; later ones are picked up within one cycle.
        /// </summary>
        public void Start(string dbrDataDirectory, string dbrExportDirectory)
        {
            this.Cards.Run();

            this.GetDirectoryWatcher().Run();

            this.DBR.Start(this.Cards, dbrDataDirectory, dbrExportDirectory);
        }
    }
}
