/*
 * Background task that polls the PC/SC readers once a second and keeps one bbgCard per reader name
 * ever seen. For each reader it tracks whether the reader is attached and what kind of card sits
 * in its slot. ScanReaders clears every present flag, marks and handles each listed reader through
 * HandleCard, then resets readers that were not listed. Each change is reported as a named
 * progress action. When a card is inserted, HandleCard reads two card files and the card type and
 * publishes them as "OnCardInfo". The query methods read the same list under misLocker, for
 * bbgCardWatcher through GetConnectedReaders and for other services that bbgServices hands this
 * object to.
 */
using lornerex.App;
using lornerex.App.SmartCard;
using lornerex.NorvaBex.Core.Internal;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using PCSC;

namespace lornerex.NorvaBex.Core.Services
{
    public class bbgCards : bbBackgroundTask_ths
    {
        /// <summary>
        /// Guards the cards list; HandleCard and the PC/SC calls run outside it.
        /// </summary>
        private object misLocker = new object();
        /// <summary>
        /// Entries are never removed; an unplugged reader stays with IsConnected false.
        /// </summary>
        private List<bbgCard> cards = new List<bbgCard>();

        public bbgCards()
            : base(bbasname.Name, null)
        {
        }

        /// <summary>
        /// Find or create: an unknown name gets a new entry appended, so every reader name ever
        /// reported has one.
        /// </summary>
        private bbgCard GetCard(string ReaderName)
        {
            lock (this.misLocker)
            {
                foreach (bbgCard Card in this.cards)
                {
                    if (Card.GetReaderName() == ReaderName)
                    {
                        return Card;
                    }
                }

                {
                    bbgCard Card = new bbgCard(ReaderName);

                    cards.Add(Card);

                    return Card;
                }
            }
        }

        /// <summary>
        /// Lists only attached readers, with both the slot value and the chip serial.
        /// </summary>
        public List<bbgCardReader> GetReaders()
        {
            lock (this.misLocker)
            {
                List<bbgCardReader> Readers = new List<bbgCardReader>();

                foreach (bbgCard Card in this.cards)
                {
                    if (Card.IsConnected())
                    {
                        Readers.Add(new bbgCardReader(Card.GetReaderName(), Card.GetCardChipSn(), Card.GetCardChip().cardchipsn));
                    }
                }

                return Readers;
            }
        }

        /// <summary>
        /// On the first sight of a reader it is marked attached with an empty slot. The reader
        /// status then decides what happens. Empty resets a recorded card. Exclusive, InUse, Mute
        /// and Unavailable leave everything as it is, so a card held by another process is not read
        /// until it is free. Present with an empty slot triggers the read.
        /// </summary>
        private void HandleCard(bbgCard bbgCard)
        {
            try
            {
                if (!bbgCard.IsConnected())
                {
                    bbgCard.SetConnected(true);

                    bbgCard.SetCardChipSn(bbeDriverCardSlot.NotConnected);

                    bbgCard.SetCardChip(new cardchip_ths());

                    bbgCard.SetCardInfo(new cardinfo_ths());

                    this.Progress.WriteMessage(bbgCard.GetReaderName() + ": Connected", ConsoleColor.White);

                    this.Progress.WriteAction("OnCardReaderConnectionStatusChanged", bbgCard.GetReaderName(), bbasname.Name, ConsoleColor.DarkGreen);
                }

                SCardReaderState cardstate = bbSmartCard.GetReaderStatus(bbgCard.GetReaderName());

                if (cardstate.IsEvent(SCRState.Empty))
                {
                    if (bbgCard.GetCardChipSn() != bbeDriverCardSlot.NotConnected)
                    {
                        bbgCard.SetCardChipSn(bbeDriverCardSlot.NotConnected);

                        bbgCard.SetCardChip(new cardchip_ths());

                        bbgCard.SetCardInfo(new cardinfo_ths());

                        this.Progress.WriteMessage(bbgCard.GetReaderName() + ": CardRemoved", ConsoleColor.White);

                        this.Progress.WriteAction("OnCardSlotMessageChanged", bbgCard.GetReaderName(), bbasname.Name, ConsoleColor.DarkGreen);
                    }
                }
                else if (cardstate.IsEvent(SCRState.Exclusive) ||
                         cardstate.IsEvent(SCRState.InUse) ||
                         cardstate.IsEvent(SCRState.Mute) ||
                         cardstate.IsEvent(SCRState.Unavailable))
                {
                    // ignore
                }
                else if (cardstate.IsEvent(SCRState.Present) &&
                         bbgCard.GetCardChipSn() == bbeDriverCardSlot.NotConnected)
                {
                    // Reached only while the slot is NotConnected, so a card is read once per
                    // insertion rather than every second. If opening the card throws, the slot
                    // stays NotConnected, the outer catch logs it, and the read is tried again
                    // next poll.
                    using (bbSmartCard SmartCard = new bbSmartCard(bbgCard.GetReaderName(), SCardProtocol.T0))
                    {
                        // Set before reading so that a failure in the inner try still leaves the
                        // slot marked and stops the read from repeating every second; the chip and
                        // info then stay empty objects.
                        bbgCard.SetCardChipSn(bbeDriverCardSlot.Connected);

                        bbgCard.SetCardChip(new cardchip_ths());

                        bbgCard.SetCardInfo(new cardinfo_ths());

                        try
                        {
                            using (MemoryStream DataOut = new MemoryStream())
                            {
                                // Reads 0x19 = 25 bytes from file 0x0002 into memory; the position
                                // is reset so ParseB25 reads from the start of what was written.
                                SmartCard.SelectFileID(0x0002);

                                SmartCard.Read(0x19, DataOut);

                                DataOut.Position = 0;

                                bbgCard.GetCardInfo().ParseB25(DataOut);
                            }

                            using (MemoryStream DataOut = new MemoryStream())
                            {
                                // Same pattern: 8 bytes from file 0x0005 for ParseB8.
                                SmartCard.SelectFileID(0x0005);

                                SmartCard.Read(0x08, DataOut);

                                DataOut.Position = 0;

                                bbgCard.GetCardChip().ParseB8(DataOut);
                            }

                            // Replaces the provisional Connected with the card kind that
                            // GetConnectedReaders and the company-card lookups filter on.
                            bbgCard.SetCardChipSn(TachographCardDownloader.GetCardType(SmartCard));

                            // Built and published only when every read above succeeded.
                            aCardReader CardInfo = new aCardReader();

                            CardInfo.SetSlot(bbgCard.GetCardChipSn());

                            CardInfo.SetSlotName(bbgCard.GetReaderName());

                            CardInfo.SetCardInfo(bbgCard.GetCardInfo());

                            CardInfo.SetCard(bbgCard.GetCardChip());

                            this.Progress.WriteAction("OnCardInfo", CardInfo, bbasname.Name, ConsoleColor.DarkGreen);
                        }
                        catch
                        {
                        }

                        this.Progress.WriteMessage(bbgCard.GetReaderName() +
                                                   ": DriverCard with ChipSN " +
                                                   bbgCard.GetCardChip().cardchipsn +
                                                   " in slot " +
                                                   bbgCard.GetCardChipSn().ToString(),
                                                   ConsoleColor.White);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches status-query failures and failures opening the card for one reader, so
                // the other readers in the same scan are still handled.
                this.Progress.WriteError(e.Message, bbasname.Name, ConsoleColor.Red);
            }
        }

        /// <summary>
        /// Three phases, with the lock released between them: clear the present flags, handle each
        /// reader the system reports, then reset every entry not seen this time.
        /// </summary>
        private void ScanReaders()
        {
            lock (this.misLocker)
            {
                foreach (bbgCard Card in this.cards)
                {
                    Card.SetPresent(false);
                }
            }

            string[] ReaderNames = bbSmartCard.GetReaders();

            // With no reader list, every known entry counts as absent in the last phase.
            if (ReaderNames != null)
            {
                foreach (string ReaderName in ReaderNames)
                {
                    bbgCard Card = this.GetCard(ReaderName);

                    Card.SetPresent(true);

                    this.HandleCard(Card);
                }
            }

            lock (this.misLocker)
            {
                foreach (bbgCard Card in this.cards)
                {
                    // A missing reader first loses its card, reported as
                    // "OnCardSlotMessageChanged", then is marked detached, reported as
                    // "OnCardSlotStatusChanged".
                    if (!Card.IsPresent())
                    {
                        if (Card.GetCardChipSn() != bbeDriverCardSlot.NotConnected)
                        {
                            Card.SetCardChipSn(bbeDriverCardSlot.NotConnected);

                            Card.SetCardInfo(new cardinfo_ths());

                            Card.SetCardChip(new cardchip_ths());

                            this.Progress.WriteMessage(Card.GetReaderName() + ": CardDisconnected", ConsoleColor.White);

                            this.Progress.WriteAction("OnCardSlotMessageChanged", Card.GetReaderName(), bbasname.Name, ConsoleColor.DarkGreen);
                        }

                        if (Card.IsConnected())
                        {
                            Card.SetConnected(false);

                            this.Progress.WriteMessage(Card.GetReaderName() + ": Disconnected", ConsoleColor.White);

                            this.Progress.WriteAction("OnCardSlotStatusChanged", Card.GetReaderName(), bbasname.Name, ConsoleColor.DarkGreen);
                        }
                    }
                }
            }
        }

        protected override async Task Work()
        {
            this.Progress.WriteBegin("CardReaderListeningTask", ConsoleColor.DarkMagenta);

            do
            {
                try
                {
                    this.ScanReaders();
                }
                catch (Exception e)
                {
                    this.Progress.WriteError("CardReaderListeningTask: " + e.Message, bbasname.Name, ConsoleColor.Red);
                }

                await Task.Delay(1000);
            }
            while (!this.Progress.CancelRequest);

            this.Progress.WriteEnd("CardReaderListeningTask", ConsoleColor.DarkMagenta);
        }

        #region Reader

        public static bbVersionText v002 = new bbVersionText("06.12.2022",
                                                             "Първи вариант",
                                                             "Първа версия в система за изпитаване и одобряване на тахографски ел. Карти.");

        public static bbVersionText v001 = new bbVersionText("16.11.2022",
                                                             "Втори вариант",
                                                             "Започване с разработката на Тагра3");

        #endregion Reader

        /// <summary>
        /// Works apart from the polling state: it opens the named reader, downloads the whole card
        /// with the given progress, and returns the raw bytes with the text bbgCardParser could not
        /// parse. Exceptions go to the caller.
        /// </summary>
        public (byte[] DataIn, string Unparsed) ReadDriverCard(string readerName, bbAppProgress_ths progress)
        {
            using (bbSmartCard SmartCard = new bbSmartCard(readerName, SCardProtocol.T0))
            {
                using (MemoryStream DataOut = new MemoryStream())
                {
                    TachographCardDownloader cardReader = new TachographCardDownloader();

                    cardReader.SetProgress(progress);

                    cardReader.Download(SmartCard, DataOut, true);

                    byte[] dataIn = DataOut.ToArray();

                    string unparsed = bbgCardParser.Parse(dataIn).GetUnparsed();

                    return (dataIn, unparsed);
                }
            }
        }

        /// <summary>
        /// Matches only slots holding a CompanyCard, with an exact chip serial match; null if none.
        /// </summary>
        public string GetCompanyCardReaderName(string card_chip_sn)
        {
            lock (this.misLocker)
            {
                foreach (bbgCard Card in this.cards)
                {
                    if (Card.GetCardChipSn() == bbeDriverCardSlot.CompanyCard)
                    {
                        if (Card.GetCardChip().cardchipsn == card_chip_sn)
                        {
                            return Card.GetReaderName();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// First in list order, which is the order the readers were first seen.
        /// </summary>
        public string GetFirstCompanyCardReaderName()
        {
            lock (this.misLocker)
            {
                foreach (bbgCard Card in this.cards)
                {
                    if (Card.GetCardChipSn() == bbeDriverCardSlot.CompanyCard)
                    {
                        return Card.GetReaderName();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Starts with the current directory, then adds one tab-indented line per known reader,
        /// detached ones included, as "name: connected-slot-chipserial".
        /// </summary>
        public string GetCardsInfo()
        {
            lock (this.misLocker)
            {
                string Message = Environment.CurrentDirectory + Environment.NewLine;

                foreach (bbgCard Card in this.cards)
                {
                    Message += "\t" + Card.GetReaderName() + ": " + Card.IsConnected().ToString() + "-" + Card.GetCardChipSn().ToString() + "-" + Card.GetCardChip().cardchipsn + Environment.NewLine;
                }

                return Message;
            }
        }

        /// <summary>
        /// Builds new aCardReader objects on each call, only for DriverCard slots, carrying slot
        /// name, slot and chip but no card info.
        /// </summary>
        internal aCardReader[] GetConnectedReaders()
        {
            lock (this.misLocker)
            {
                List<aCardReader> Readers = new List<aCardReader>();

                foreach (bbgCard Card in this.cards)
                {
                    if (Card.GetCardChipSn() == bbeDriverCardSlot.DriverCard)
                    {
                        aCardReader cardReader = new aCardReader();

                        cardReader.SetSlotName(Card.GetReaderName());

                        cardReader.SetSlot(Card.GetCardChipSn());

                        cardReader.SetCard(Card.GetCardChip());

                        Readers.Add(cardReader);
                    }
                }

                return Readers.ToArray();
            }
        }
    }
}
