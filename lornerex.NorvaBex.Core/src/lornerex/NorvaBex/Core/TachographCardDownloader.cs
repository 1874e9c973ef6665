/*
 * Copies the files of a smart card into an output stream as a sequence of records. Each record is
 * a 2-byte big-endian file id, a 1-byte type (TypeDataG1, TypeSignatureG1, TypeDataG2 or
 * TypeSignatureG2), a 2-byte length and then the content. Download reads one byte from the
 * application identification file to classify the card, and passes only the first kind on to
 * ExportCard. ExportCard resets the card, exports two files, then exports the files under each of
 * the two applications it can select, optionally stamping the download file before reading it.
 * Progress and warnings go through the shared progress object. Card errors other than failed
 * application or V2 selection reach the caller.
 */
namespace lornerex.NorvaBex.Core
{
    internal class TachographCardDownloader
    {
        /// <summary>
        /// Record type bytes, written after the file id. Each signature type is its data type plus
        /// one, and a signature record always directly follows the data record of the same file.
        /// </summary>
        public const byte TypeDataG1 = 0;

        public const byte TypeSignatureG1 = 1;

        public const byte TypeDataG2 = 2;

        public const byte TypeSignatureG2 = 3;

        /// <summary>
        /// File ids in the form written to the output; for example, 16128 is 0x3F00 and 1281 is
        /// 0x0501.
        /// </summary>
        public const ushort FileMaster = 16128;

        public const ushort FileIcc = 2;

        public const ushort FileIc = 5;

        public const ushort FileApplicationIdentification = 1281;

        public const ushort FileCardCertificate = 49408;

        public const ushort FileCaCertificate = 49416;

        public const ushort FileIdentification = 1312;

        public const ushort FileCardDownload = 1294;

        public const ushort FileDrivingLicenceInfo = 1313;

        public const ushort FileEventsData = 1282;

        public const ushort FileFaultsData = 1283;

        public const ushort FileDriverActivityData = 1284;

        public const ushort FileVehiclesUsed = 1285;

        public const ushort FilePlaces = 1286;

        public const ushort FileCurrentUsage = 1287;

        public const ushort FileControlActivityData = 1288;

        public const ushort FileSpecificConditions = 1314;

        /// <summary>
        /// The G2 ids repeat many G1 values: 1281, 49408, 49416, 1312, 1294, 1313, 1282 to 1288,
        /// and 1314. These numbers are selected again after the second application is chosen, and
        /// ExportCard uses either name for the same number.
        /// </summary>
        public const ushort FileApplicationIdentificationG2 = 1281;

        public const ushort FileCardMaCertificateG2 = 49408;

        public const ushort FileCardSignCertificateG2 = 49409;

        public const ushort FileCaCertificateG2 = 49416;

        public const ushort FileLinkCertificateG2 = 49417;

        public const ushort FileIdentificationG2 = 1312;

        public const ushort FileCardDownloadG2 = 1294;

        public const ushort FileDrivingLicenceInfoG2 = 1313;

        public const ushort FileEventsDataG2 = 1282;

        public const ushort FileFaultsDataG2 = 1283;

        public const ushort FileDriverActivityDataG2 = 1284;

        public const ushort FileVehiclesUsedG2 = 1285;

        public const ushort FilePlacesG2 = 1286;

        public const ushort FileCurrentUsageG2 = 1287;

        public const ushort FileControlActivityDataG2 = 1288;

        public const ushort FileSpecificConditionsG2 = 1314;

        /// <summary>
        /// Used only in the second-generation stage. The ids 1317 to 1328 are exported only when
        /// 1317 itself can be selected.
        /// </summary>
        public const ushort FileVehicleUnitsUsedG2 = 1315;

        public const ushort FileGnssPlacesG2 = 1316;

        public const ushort FileApplicationIdentificationV2 = 1317;

        public const ushort FilePlacesAuthenticationV2 = 1318;

        public const ushort FileGnssPlacesAuthenticationV2 = 1319;

        public const ushort FileBorderCrossingsV2 = 1320;

        public const ushort FileLoadUnloadOperationsV2 = 1321;

        public const ushort FileLoadTypeEntriesV2 = 1328;

        public const ushort FileVuConfigurationV2 = 1344;

        /// <summary>
        /// Application identifiers passed to SelectAID. GetCardType and the first export stage
        /// select TachographAid, and the second stage selects SmartTachographAid.
        /// </summary>
        public static readonly byte[] TachographAid = new byte[] {
                255,
                84,
                65,
                67,
                72,
                79};

        public static readonly byte[] SmartTachographAid = new byte[] {
                255,
                83,
                77,
                82,
                68,
                84};

        /// <summary>
        /// Shared reporter for every WriteProgress and WriteWarning call. SetProgress replaces it,
        /// and later calls pick up the replacement because they all go through GetProgress.
        /// </summary>
        private lornerex.App.bbAppProgress_ths progress = new lornerex.App.bbAppProgress_ths(d.hb.돕(), null);

        [System.Runtime.CompilerServices.SpecialName()]
        public lornerex.App.bbAppProgress_ths GetProgress()
        {
            return this.progress;
        }

        [System.Runtime.CompilerServices.SpecialName()]
        public void SetProgress(lornerex.App.bbAppProgress_ths value)
        {
            this.progress = value;
        }

        /// <summary>
        /// Selects TachographAid and the application identification file, reads one byte, and maps
        /// the values 1 to 7 to seven EquipmentKind members in that order. Any other value gives 덷.
        /// </summary>
        public static global::돎.EquipmentKind GetCardType(lornerex.App.SmartCard.bbSmartCard card)
        {
            using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
            {
                card.SelectAID(TachographCardDownloader.TachographAid);
                card.SelectFileID(TachographCardDownloader.FileApplicationIdentification);
                card.Read(1, buffer);
                // If the read left the buffer empty, indexing [0] throws IndexOutOfRangeException.
                switch (buffer.ToArray()[0])
                {
                    case 1:
                        return global::돎.EquipmentKind.돎;
                    case 2:
                        return global::돎.EquipmentKind.돛;
                    case 3:
                        return global::돎.EquipmentKind.돇;
                    case 4:
                        return global::돎.EquipmentKind.돖;
                    case 5:
                        return global::돎.EquipmentKind.뎜;
                    case 6:
                        return global::돎.EquipmentKind.뎡;
                    case 7:
                        return global::돎.EquipmentKind.뎙;
                    default:
                        return global::돎.EquipmentKind.덷;
                }
            }
        }

        private byte DetectSignatureLength(lornerex.App.SmartCard.bbSmartCard card)
        {
            card.PerformHashOfFile(TachographCardDownloader.FileApplicationIdentification);
            return card.ComputeDigitalSignature_DetectLength(32, 132);
        }

        /// <summary>
        /// Hashes the application identification file and passes the bounds 32 and 132 to the
        /// card's length detection. The result is used for every signed G2 record.
        /// </summary>
        private byte DetectSignatureLengthG2(lornerex.App.SmartCard.bbSmartCard card)
        {
            card.PerformHashOfFile(TachographCardDownloader.FileApplicationIdentification);
            return card.ComputeDigitalSignature_DetectLength(32, 132);
        }

        private void SelectMasterFile(lornerex.App.SmartCard.bbSmartCard card)
        {
            card.SelectFileID(TachographCardDownloader.FileMaster);
        }

        /// <summary>
        /// A failed selection becomes a yellow warning with the exception message and a return of
        /// false. A card without this application therefore skips this stage instead of aborting
        /// the export.
        /// </summary>
        private bool SelectTachographApplication(lornerex.App.SmartCard.bbSmartCard card)
        {
            try
            {
                card.SelectAID(TachographCardDownloader.TachographAid);
                return true;
            }
            catch (System.Exception exception)
            {
                this.GetProgress().WriteWarning(d.hb.뎦() + exception.Message, System.ConsoleColor.Yellow);
            }

            return false;
        }

        /// <summary>
        /// Same handling as SelectTachographApplication, but for SmartTachographAid and with its
        /// own warning text.
        /// </summary>
        private bool SelectSmartTachographApplication(lornerex.App.SmartCard.bbSmartCard card)
        {
            try
            {
                card.SelectAID(TachographCardDownloader.SmartTachographAid);
                return true;
            }
            catch (System.Exception exception)
            {
                this.GetProgress().WriteWarning(d.hb.돩() + exception.Message, System.ConsoleColor.Yellow);
            }

            return false;
        }

        /// <summary>
        /// Any exception means the file is treated as absent. ExportFileG2 selects the file again
        /// whatever this call left selected.
        /// </summary>
        private bool TrySelectFile(lornerex.App.SmartCard.bbSmartCard card, ushort fileId)
        {
            try
            {
                card.SelectFileID(fileId);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a record, assigns the current UTC time to its 돛 member, selects the file and
        /// writes the value of record.돎() to the card. This changes the card's contents, not just
        /// the output.
        /// </summary>
        private void WriteDownloadTimestamp(lornerex.App.SmartCard.bbSmartCard card, ushort fileId)
        {
            global::뎡.CardDownloadRecord record = new global::뎡.CardDownloadRecord();
            record.돛 = System.DateTime.UtcNow;
            card.SelectFileID(fileId);
            card.Write(record.돎());
        }

        /// <summary>
        /// Writes one data record of type 0 with the whole file content. If signatureLength is
        /// nonzero, it then writes a type 1 header whose length field is signatureLength, hashes
        /// the file, and passes output to the card's signature computation. Example: a 20-byte file
        /// 0x0501 signed with 128 gives 05 01 00 00 14, the 20 bytes, then 05 01 01 00 80 followed
        /// by what the signature call adds.
        /// </summary>
        private void ExportFileG1(lornerex.App.SmartCard.bbSmartCard card, System.IO.Stream output, ushort fileId, byte signatureLength = 0)
        {
            card.SelectFileID(fileId);
            byte[] content = card.ReadFile();
            BinaryStreamHelper.WriteWord(output, fileId);
            BinaryStreamHelper.WriteByteValue(output, (byte)0);
            BinaryStreamHelper.WriteWord(output, (ushort)content.Length);
            BinaryStreamHelper.Write(output, content);
            if (signatureLength == 0)
            {
                return;
            }

            BinaryStreamHelper.WriteWord(output, fileId);
            BinaryStreamHelper.WriteByteValue(output, (byte)1);
            BinaryStreamHelper.WriteWord(output, (ushort)signatureLength);
            card.PerformHashOfFile(fileId);
            card.ComputeDigitalSignature(output, signatureLength);
        }

        /// <summary>
        /// Same layout as ExportFileG1 but with types 2 and 3, so records from the two applications
        /// can be told apart.
        /// </summary>
        private void ExportFileG2(lornerex.App.SmartCard.bbSmartCard card, System.IO.Stream output, ushort fileId, byte signatureLength = 0)
        {
            card.SelectFileID(fileId);
            byte[] content = card.ReadFile();
            BinaryStreamHelper.WriteWord(output, fileId);
            BinaryStreamHelper.WriteByteValue(output, (byte)2);
            BinaryStreamHelper.WriteWord(output, (ushort)content.Length);
            BinaryStreamHelper.Write(output, content);
            if (signatureLength == 0)
            {
                return;
            }

            BinaryStreamHelper.WriteWord(output, fileId);
            BinaryStreamHelper.WriteByteValue(output, (byte)3);
            BinaryStreamHelper.WriteWord(output, (ushort)signatureLength);
            card.PerformHashOfFile(fileId);
            card.ComputeDigitalSignature(output, signatureLength);
        }

        private void ExportCard(lornerex.App.SmartCard.bbSmartCard card, System.IO.Stream output, bool writeDownloadTime)
        {
            // Resets the card before any selection, so the export starts from the card's reset
            // state whatever GetCardType left selected.
            card.Reconnect(PCSC.SCardReaderDisposition.Reset);
            this.GetProgress().WriteProgress(d.hb.돚(), 5, System.ConsoleColor.DarkYellow);
            // Files 2 and 5 are read right after the reset, before either application is selected,
            // and are exported as unsigned G1 data.
            this.ExportFileG1(card, output, TachographCardDownloader.FileIcc);
            this.GetProgress().WriteProgress(d.hb.돦(), 10, System.ConsoleColor.DarkYellow);
            this.ExportFileG1(card, output, TachographCardDownloader.FileIc);
            if (this.SelectTachographApplication(card))
            {
                // Every signed G1 record uses a fixed signature length of 128. The two certificate
                // files are passed no length and go out unsigned.
                byte signatureLength = 128;
                this.GetProgress().WriteProgress(d.hb.뎼(), 20, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileApplicationIdentification, signatureLength);
                this.GetProgress().WriteProgress(d.hb.동(), 25, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileCardCertificate);
                this.GetProgress().WriteProgress(d.hb.뎤(), 30, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileCaCertificate);
                this.GetProgress().WriteProgress(d.hb.뎩(), 35, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileIdentification, signatureLength);
                // The stamp is written just before the download file is exported, so the exported
                // content already holds the new time.
                if (writeDownloadTime)
                {
                    this.WriteDownloadTimestamp(card, TachographCardDownloader.FileCardDownload);
                }

                this.GetProgress().WriteProgress(d.hb.돓(), 40, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileCardDownload, signatureLength);
                this.GetProgress().WriteProgress(d.hb.도(), 45, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileDrivingLicenceInfo, signatureLength);
                this.GetProgress().WriteProgress(d.hb.뎪(), 50, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileEventsData, signatureLength);
                this.GetProgress().WriteProgress(d.hb.덺(), 55, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileFaultsData, signatureLength);
                this.GetProgress().WriteProgress(d.hb.뎂(), 60, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileDriverActivityData, signatureLength);
                this.GetProgress().WriteProgress(d.hb.돨(), 65, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileVehiclesUsed, signatureLength);
                this.GetProgress().WriteProgress(d.hb.돂(), 70, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FilePlaces, signatureLength);
                this.GetProgress().WriteProgress(d.hb.덾(), 75, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileCurrentUsage, signatureLength);
                this.GetProgress().WriteProgress(d.hb.뎻(), 80, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileControlActivityData, signatureLength);
                this.GetProgress().WriteProgress(d.hb.뎀(), 85, System.ConsoleColor.DarkYellow);
                this.ExportFileG1(card, output, TachographCardDownloader.FileSpecificConditions, signatureLength);
            }

            // Runs whatever the first stage did. A card with both applications gets both sets of
            // records, with shared ids appearing twice under different type bytes. A card with
            // only one application gets just that set.
            if (this.SelectSmartTachographApplication(card))
            {
                // Detected once here and reused for every signed record in this stage.
                byte signatureLengthG2 = this.DetectSignatureLengthG2(card);
                this.GetProgress().WriteProgress(d.hb.덶(), 50, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileApplicationIdentification, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.덭(), 55, System.ConsoleColor.DarkYellow);
                // The four certificate files and the identification file are exported unsigned in
                // this stage, unlike identification in the first stage.
                this.ExportFileG2(card, output, TachographCardDownloader.FileCardMaCertificateG2, 0);
                this.GetProgress().WriteProgress(d.hb.뎍(), 60, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileCardSignCertificateG2, 0);
                this.GetProgress().WriteProgress(d.hb.뎗(), 65, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileCaCertificateG2, 0);
                this.GetProgress().WriteProgress(d.hb.뎱(), 70, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileLinkCertificateG2, 0);
                this.GetProgress().WriteProgress(d.hb.뎠(), 70, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileIdentificationG2, 0);
                // When both stages run, the download file is stamped once in each stage, each time
                // just before it is exported.
                if (writeDownloadTime)
                {
                    this.WriteDownloadTimestamp(card, TachographCardDownloader.FileCardDownload);
                }

                this.GetProgress().WriteProgress(d.hb.덽(), 40, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileCardDownload, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.뎏(), 45, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileDrivingLicenceInfo, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.돠(), 50, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileEventsData, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.뎐(), 55, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileFaultsData, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.돁(), 60, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileDriverActivityData, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.뎶(), 65, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileVehiclesUsed, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.뎈(), 70, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FilePlaces, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.뎞(), 75, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileCurrentUsage, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.뎯(), 80, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileControlActivityData, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.뎊(), 85, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileSpecificConditions, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.뎸(), 85, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileVehicleUnitsUsedG2, signatureLengthG2);
                this.GetProgress().WriteProgress(d.hb.뎕(), 85, System.ConsoleColor.DarkYellow);
                this.ExportFileG2(card, output, TachographCardDownloader.FileGnssPlacesG2, signatureLengthG2);
                // The six V2 files are exported only when file 1317 can be selected. Once that
                // succeeds, a failure on any later V2 file still reaches the caller.
                if (this.TrySelectFile(card, TachographCardDownloader.FileApplicationIdentificationV2))
                {
                    this.GetProgress().WriteProgress(d.hb.뎌(), 85, System.ConsoleColor.DarkYellow);
                    this.ExportFileG2(card, output, TachographCardDownloader.FileApplicationIdentificationV2, signatureLengthG2);
                    this.GetProgress().WriteProgress(d.hb.뎒(), 85, System.ConsoleColor.DarkYellow);
                    this.ExportFileG2(card, output, TachographCardDownloader.FilePlacesAuthenticationV2, signatureLengthG2);
                    this.GetProgress().WriteProgress(d.hb.덲(), 85, System.ConsoleColor.DarkYellow);
                    this.ExportFileG2(card, output, TachographCardDownloader.FileGnssPlacesAuthenticationV2, signatureLengthG2);
                    this.GetProgress().WriteProgress(d.hb.뎁(), 85, System.ConsoleColor.DarkYellow);
                    this.ExportFileG2(card, output, TachographCardDownloader.FileBorderCrossingsV2, signatureLengthG2);
                    this.GetProgress().WriteProgress(d.hb.돧(), 85, System.ConsoleColor.DarkYellow);
                    this.ExportFileG2(card, output, TachographCardDownloader.FileLoadUnloadOperationsV2, signatureLengthG2);
                    this.GetProgress().WriteProgress(d.hb.뎉(), 85, System.ConsoleColor.DarkYellow);
                    this.ExportFileG2(card, output, TachographCardDownloader.FileLoadTypeEntriesV2, signatureLengthG2);
                }
            }
        }

        public void Download(lornerex.App.SmartCard.bbSmartCard card, System.IO.Stream output, bool writeDownloadTime)
        {
            // Progress is reported at 1 before the card is touched.
            this.GetProgress().WriteProgress(d.hb.돜(), 1, System.ConsoleColor.DarkYellow);
            global::돎.EquipmentKind cardType = TachographCardDownloader.GetCardType(card);
            // Only the kind mapped from byte value 1 is exported. Any other kind throws with its
            // enum name appended to the message, and output is left untouched because GetCardType
            // reads into its own buffer.
            if (cardType == global::돎.EquipmentKind.돎)
            {
                this.ExportCard(card, output, writeDownloadTime);
                return;
            }

            throw new System.Exception(d.hb.돘() + cardType);
        }
    }
}
