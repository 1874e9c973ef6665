/*
 * Polls the card service once a second for readers that hold a driver card, downloads each newly
 * seen card in full and passes the bytes on as an "aDataCardv001" progress action. Readers are
 * remembered in a private list so that a card is downloaded once per insertion. Each poll first
 * adds and downloads the new readers, then drops those the service no longer reports, so the same
 * card read again after removal is downloaded again.
 */
using lornerex.App;
using lornerex.App.SmartCard;
using lornerex.NorvaBex.Core.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PCSC;

namespace lornerex.NorvaBex.Core.Internal
{
    class bbgCardWatcher : bbBackgroundTask_ths
    {
        /// <summary>
        /// Source of the poll; only its GetConnectedReaders is used here.
        /// </summary>
        private readonly lornerex.NorvaBex.Core.Services.bbgCards cards = null;

        public bbgCardWatcher(lornerex.NorvaBex.Core.Services.bbgCards Cards)
            : base(bbasname.Name, null)
        {
            this.cards = Cards;
        }

        /// <summary>
        /// Readers already downloaded; an entry stays until its reader stops being reported with a
        /// driver card.
        /// </summary>
        private List<aCardReader> readers = new List<aCardReader>();

        /// <summary>
        /// Matches by aCardReader.CompareTo, not by reference, because every poll returns new
        /// instances for the same readers.
        /// </summary>
        private bool ContainsCardReader(aCardReader cardReader, IEnumerable<aCardReader> cardReaders)
        {
            foreach (aCardReader Reader in cardReaders)
            {
                if (Reader.CompareTo(cardReader))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The index advances only when an entry is kept, because Remove shifts the later items
        /// down; with readers [A,B,C] and NewReaders [A,C], A is kept at 0, B is removed at 1, and
        /// C, now at 1, is checked and kept.
        /// </summary>
        private void Update(aCardReader[] NewReaders)
        {
            int I = 0;

            while (I < this.readers.Count)
            {
                aCardReader reader = this.readers[I];

                if (!this.ContainsCardReader(reader, NewReaders))
                {
                    this.readers.Remove(reader);
                }
                else
                {
                    I++;
                }
            }
        }

        /// <summary>
        /// Any exception from opening or downloading skips WriteEnd and reaches the catch in Work;
        /// the card and stream are disposed first either way.
        /// </summary>
        private void CardReaderRead(string name)
        {
            base.Progress.WriteBegin(bbgTask.TaskReadingFileName + ": " + name, ConsoleColor.DarkMagenta);

            using (bbSmartCard SmartCard = new bbSmartCard(name, SCardProtocol.T0))
            {
                using (System.IO.MemoryStream Stream = new System.IO.MemoryStream())
                {
                    TachographCardDownloader cardReader = new TachographCardDownloader();

                    cardReader.Download(SmartCard, Stream, true);

                    base.Progress.WriteAction("aDataCardv001", Stream.ToArray(), bbasname.Name, ConsoleColor.DarkGreen);
                }
            }

            base.Progress.WriteEnd(bbgTask.TaskReadingFileName, ConsoleColor.DarkMagenta);
        }

        /// <summary>
        /// A reader is added to the list before its download, so if the download throws it is not
        /// tried again while the card stays reported.
        /// </summary>
        protected override async Task Work()
        {
            base.Progress.WriteBegin(bbgTask.TaskAddingCardInZipName, ConsoleColor.DarkMagenta);

            do
            {
                try
                {
                    aCardReader[] NewReaders = this.cards.GetConnectedReaders();

                    // Добавяне на нови екземпляри.

                    foreach (aCardReader NewReader in NewReaders)
                    {
                        if (!this.ContainsCardReader(NewReader, this.readers))
                        {
                            this.readers.Add(NewReader);

                            this.CardReaderRead(NewReader.GetSlotName());
                        }
                    }

                    // Изтриване на премахнатите екземпляри.

                    this.Update(NewReaders);
                }
                catch (Exception e)
                {
                    base.Progress.WriteError(bbgTask.TaskAddingCardInZipName + ": " + e.Message, bbasname.Name, ConsoleColor.Red);
                }

                // Cancellation is checked only after this one second wait, so stopping can take a
                // second plus any running download.
                await Task.Delay(1000);
            }
            while (!base.Progress.CancelRequest);

            base.Progress.WriteEnd(bbgTask.TaskAddingCardInZipName, ConsoleColor.DarkMagenta);
        }
    }
}
