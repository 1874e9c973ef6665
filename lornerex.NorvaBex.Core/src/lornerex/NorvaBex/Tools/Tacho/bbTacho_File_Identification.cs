/*
 * Parses the elementary files of a first-generation driver card from a bbTacho_File into typed
 * fields, and declares matching wrappers for second-generation files. Each V1C_ or V2C_ class
 * wraps one file. Attempt_Apply_V1C_Data gives it a memory stream over that file's bytes, and its
 * Read override fills the class's typed field. V1C_Card's constructor applies the Gen1 wrappers in
 * a fixed order, taking record counts from the application identification it reads first. It then
 * offers a check of the download signature chain, an export name and the range of activity dates.
 */
using lornerex.App;
using lornerex.App.Localization;
using System;
using System.IO;
using System.Security.Cryptography;

namespace lornerex.NorvaBex.Tools.Tacho
{
    // Inside the namespace, so that it hides the hidden-string namespace d.
    using d = lornerex.NorvaBex.Tools.Tacho.bbTacho_Defaults;
    using loc = lornerex.NorvaBex.Tools.Tacho.bbTacho_Structures.bbTacho_Values_Localized;

    #region V1C Specific File-Tools.

    /// <summary>
    /// Reads the application identification, ignoring iCount. The counts it holds are later passed
    /// as iCount to the events, faults, activity, vehicle and place reads.
    /// </summary>
    internal class V1C_EF_Application_Identification : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount = 0)
        {
            PROP_DriverCardApplicationIdentification.Read(oStream);
        }

        [bbTreezNode("DriverCardApplicationIdentification", false, " = ", null)]
        public Tacho_DriverCardApplicationIdentification PROP_DriverCardApplicationIdentification = new Tacho_DriverCardApplicationIdentification();
    }

    /// <summary>
    /// The card certificate is parsed through Read_Certificate; this parsed copy is not used by
    /// Get_Download_Sure_Properties, which re-reads the raw bytes.
    /// </summary>
    internal class V1C_EF_Card_Certificate : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount = 0)
        {
            PROP_CardCertificate.Read_Certificate(oStream);
        }

        [bbTreezNode("CardCertificate", false, " = ", null)]
        public Tacho_Certificate PROP_CardCertificate = new Tacho_Certificate();
    }

    /// <summary>
    /// Holds the member state certificate that Get_CertificateAuthorityPublicKey_Certificate hands
    /// to the signature check.
    /// </summary>
    internal class V1C_EF_CA_Certificate : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount = 0)
        {
            PROP_MemberStateCertificate.Read_Certificate(oStream);
        }

        [bbTreezNode("MemberStateCertificate", false, " = ", null)]
        public Tacho_MemberStateCertificate PROP_MemberStateCertificate = new Tacho_MemberStateCertificate();
    }

    /// <summary>
    /// The two structures lie back to back in one file, card identification first. Swapping the
    /// calls would misread both.
    /// </summary>
    internal class V1C_EF_Identification : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount = 0)
        {
            PROP_CardIdentification.Read(oStream);
            PROP_DriverCardHolderIdentification.Read(oStream);
        }

        [bbTreezNode("CardIdentification", false, " = ", null)]
        public Tacho_CardIdentification PROP_CardIdentification = new Tacho_CardIdentification();

        [bbTreezNode("DriverCardHolderIdentification", false, " = ", null)]
        public Tacho_DriverCardHolderIdentification PROP_DriverCardHolderIdentification = new Tacho_DriverCardHolderIdentification();
    }

    /// <summary>
    /// Passes a fixed 4 to the timestamp reader whatever iCount is. Attempt_Apply_V1C_Data still
    /// throws if the file has bytes this read leaves over.
    /// </summary>
    internal class V1C_EF_Card_Download : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount = 0)
        {
            PROP_LastCardDownload.Read(oStream, 4);
        }

        [bbTreezNode("LastCardDownload", true, " = ", null)]
        public Tacho_TimeReal PROP_LastCardDownload = new Tacho_TimeReal();
    }

    /// <summary>
    /// Reads one fixed structure and ignores iCount.
    /// </summary>
    internal class V1C_EF_Driving_Licence_Info : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount = 0)
        {
            PROP_CardDrivingLicenceInformation.Read(oStream);
        }

        [bbTreezNode("CardDrivingLicenceInformation", false, " = ", null)]
        public Tacho_CardDrivingLicenceInformation PROP_CardDrivingLicenceInformation = new Tacho_CardDrivingLicenceInformation();
    }

    /// <summary>
    /// Passes the caller's count on; V1C_Card supplies EventsPerTypeRecord here.
    /// </summary>
    internal class V1C_EF_Events_Data : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardEventData.Read(oStream, iCount);
        }

        [bbTreezNode("CardEventData", false, " = ", null)]
        public Tacho_CardEventData PROP_CardEventData = new Tacho_CardEventData();
    }

    /// <summary>
    /// V1C_Card supplies FaultsPerTypeRecord as the count.
    /// </summary>
    internal class V1C_EF_Faults_Data : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardFaultData.Read(oStream, iCount);
        }

        [bbTreezNode("CardFaultData", false, " = ", null)]
        public Tacho_CardFaultData PROP_CardFaultData = new Tacho_CardFaultData();
    }

    /// <summary>
    /// Here iCount is ActivityStructureLength from the application identification, not a record
    /// count.
    /// </summary>
    internal class V1C_EF_Driver_Activity_Data : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardDriverActivity.Read(oStream, iCount);
        }

        [bbTreezNode("CardDriverActivity", false, " = ", null)]
        public Tacho_CardDriverActivity PROP_CardDriverActivity = new Tacho_CardDriverActivity();
    }

    /// <summary>
    /// V1C_Card supplies CardVehicleRecords as the count.
    /// </summary>
    internal class V1C_EF_Vehicles_Used : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardVehiclesUsed.Read(oStream, iCount);
        }

        [bbTreezNode("CardVehiclesUsed", false, " = ", null)]
        public Tacho_CardVehiclesUsed PROP_CardVehiclesUsed = new Tacho_CardVehiclesUsed();
    }

    /// <summary>
    /// V1C_Card supplies CardPlaceRecords as the count.
    /// </summary>
    internal class V1C_EF_Places : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardPlaceDailyWorkPeriod.Read(oStream, iCount);
        }

        [bbTreezNode("CardPlaceDailyWorkPeriod", false, " = ", null)]
        public Tacho_CardPlaceDailyWorkPeriod PROP_CardPlaceDailyWorkPeriod = new Tacho_CardPlaceDailyWorkPeriod();
    }

    /// <summary>
    /// Reads one fixed structure and ignores iCount; control activity and specific conditions below
    /// do the same.
    /// </summary>
    internal class V1C_EF_Current_Usage : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardCurrentUse.Read(oStream);
        }

        [bbTreezNode("CardCurrentUse", false, " = ", null)]
        public Tacho_CardCurrentUse PROP_CardCurrentUse = new Tacho_CardCurrentUse();
    }

    internal class V1C_EF_Control_Activity_Data : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardControlActivityDataRecord.Read(oStream);
        }

        [bbTreezNode("CardControlActivityDataRecord", false, " = ", null)]
        public Tacho_CardControlActivityDataRecord PROP_CardControlActivityDataRecord = new Tacho_CardControlActivityDataRecord();
    }

    internal class V1C_EF_Specific_Conditions : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardSpecificConditionData.Read(oStream);
        }

        [bbTreezNode("CardSpecificConditionData", false, " = ", null)]
        public Tacho_SpecificConditionRecords PROP_CardSpecificConditionData = new Tacho_SpecificConditionRecords();
    }

    /// <summary>
    /// A typed view of one Gen1 driver card. Every field starts as an empty instance and is filled
    /// by the constructor, so the optional files that are absent keep their empty defaults.
    /// </summary>
    internal class V1C_Card
    {
        #region Properties && Declarations

        [bbTreezNode("EF_Application_Identification", true, " : ", "SignatureValue")]
        public V1C_EF_Application_Identification V1C_PROP_EF_Application_Identification = new V1C_EF_Application_Identification();

        [bbTreezNode("EF_Card_Certificate", true, " : ", "SignatureValue")]
        public V1C_EF_Card_Certificate V1C_PROP_EF_Card_Certificate = new V1C_EF_Card_Certificate();

        [bbTreezNode("EF_CA_Certificate", true, " : ", "SignatureValue")]
        public V1C_EF_CA_Certificate V1C_PROP_EF_CA_Certificate = new V1C_EF_CA_Certificate();

        [bbTreezNode("EF_Identification", true, " : ", "SignatureValue")]
        public V1C_EF_Identification V1C_PROP_EF_Identification = new V1C_EF_Identification();

        [bbTreezNode("EF_Card_Download", true, " : ", "SignatureValue")]
        public V1C_EF_Card_Download V1C_PROP_EF_Card_Download = new V1C_EF_Card_Download();

        [bbTreezNode("EF_Driving_Licence_Info", true, " : ", "SignatureValue")]
        public V1C_EF_Driving_Licence_Info V1C_PROP_EF_Driving_Licence_Info = new V1C_EF_Driving_Licence_Info();

        [bbTreezNode("EF_Events_Data", true, " : ", "SignatureValue")]
        public V1C_EF_Events_Data V1C_PROP_EF_Events_Data = new V1C_EF_Events_Data();

        [bbTreezNode("EF_Faults_Data", true, " : ", "SignatureValue")]
        public V1C_EF_Faults_Data V1C_PROP_EF_Faults_Data = new V1C_EF_Faults_Data();

        [bbTreezNode("EF_Driver_Activity_Data", true, " : ", "SignatureValue")]
        public V1C_EF_Driver_Activity_Data V1C_PROP_EF_Driver_Activity_Data = new V1C_EF_Driver_Activity_Data();

        [bbTreezNode("EF_Vehicles_Used", true, " : ", "SignatureValue")]
        public V1C_EF_Vehicles_Used V1C_PROP_EF_Vehicles_Used = new V1C_EF_Vehicles_Used();

        [bbTreezNode("EF_Places", true, " : ", "SignatureValue")]
        public V1C_EF_Places V1C_PROP_EF_Places = new V1C_EF_Places();

        [bbTreezNode("EF_Current_Usage", true, " : ", "SignatureValue")]
        public V1C_EF_Current_Usage V1C_PROP_EF_Current_Usage = new V1C_EF_Current_Usage();

        [bbTreezNode("EF_Control_Activity_Data", true, " : ", "SignatureValue")]
        public V1C_EF_Control_Activity_Data V1C_PROP_EF_Control_Activity_Data = new V1C_EF_Control_Activity_Data();

        [bbTreezNode("EF_Specific_Conditions", true, " : ", "SignatureValue")]
        public V1C_EF_Specific_Conditions V1C_PROP_EF_Specific_Conditions = new V1C_EF_Specific_Conditions();

        /// <summary>
        /// Localised messages. They are converted to strings when Get_Download_Sure_Properties
        /// throws them, and its catch turns them into a result.
        /// </summary>
        public static bbLoc Msg_Card_Certificate_Missing = new bbLoc(d.s_Loc_Key_Card_Certificate_Missing, d.s_Loc_Text_Card_Certificate_Missing, bbLocalizationPriority.Normal, null);
        public static bbLoc Msg_Card_Certificate_Empty = new bbLoc(d.s_Loc_Key_Card_Certificate_Empty, d.s_Loc_Text_Card_Certificate_Empty, bbLocalizationPriority.Normal, null);

        #endregion

        #region Construction

        /// <summary>
        /// Reads the Gen1 driver files in a fixed order. The application identification must come
        /// first, because the counts for events, faults, activity, vehicles and places are read
        /// from its parsed fields. Download, licence and current usage are optional. A missing or
        /// empty mandatory file throws, as does any file that is not read to its end.
        /// </summary>
        internal V1C_Card(bbTacho_File oTacho_File)
        {
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Application_Identification, bbTacho_File.Gen1_Driver_EF_Application_Identification, bbTacho_DataType.Gen1, true);
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Card_Certificate, bbTacho_File.Gen1_Driver_EF_Card_Certificate, bbTacho_DataType.Gen1, true);
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_CA_Certificate, bbTacho_File.Gen1_Driver_EF_CA_Certificate, bbTacho_DataType.Gen1, true);
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Identification, bbTacho_File.Gen1_Driver_EF_Identification, bbTacho_DataType.Gen1, true);
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Card_Download, bbTacho_File.Gen1_Driver_EF_Card_Download, bbTacho_DataType.Gen1, false);
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Driving_Licence_Info, bbTacho_File.Gen1_Driver_EF_Driving_Licence_Info, bbTacho_DataType.Gen1, false);

            // For example, if the application identification gave 12 events per type, the events
            // reader gets iCount 12.
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Events_Data, bbTacho_File.Gen1_Driver_EF_Events_Data, bbTacho_DataType.Gen1, true, (int)V1C_PROP_EF_Application_Identification.PROP_DriverCardApplicationIdentification.PROP_EventsPerTypeRecord);
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Faults_Data, bbTacho_File.Gen1_Driver_EF_Faults_Data, bbTacho_DataType.Gen1, true, (int)V1C_PROP_EF_Application_Identification.PROP_DriverCardApplicationIdentification.PROP_FaultsPerTypeRecord);
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Driver_Activity_Data, bbTacho_File.Gen1_Driver_EF_Driver_Activity_Data, bbTacho_DataType.Gen1, true, (int)V1C_PROP_EF_Application_Identification.PROP_DriverCardApplicationIdentification.PROP_ActivityStructureLength);
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Vehicles_Used, bbTacho_File.Gen1_Driver_EF_Vehicles_Used, bbTacho_DataType.Gen1, true, (int)V1C_PROP_EF_Application_Identification.PROP_DriverCardApplicationIdentification.PROP_CardVehicleRecords);
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Places, bbTacho_File.Gen1_Driver_EF_Places, bbTacho_DataType.Gen1, true, (int)V1C_PROP_EF_Application_Identification.PROP_DriverCardApplicationIdentification.PROP_CardPlaceRecords);

            // Optional: a card without current usage data leaves this field at its default.
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Current_Usage, bbTacho_File.Gen1_Driver_EF_Current_Usage, bbTacho_DataType.Gen1, false);

            // Mandatory like specific conditions below; both are read without a count.
            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Control_Activity_Data, bbTacho_File.Gen1_Driver_EF_Control_Activity_Data, bbTacho_DataType.Gen1, true);

            oTacho_File.Attempt_Apply_V1C_Data(V1C_PROP_EF_Specific_Conditions, bbTacho_File.Gen1_Driver_EF_Specific_Conditions, bbTacho_DataType.Gen1, true);
        }
        #endregion

        #region Stuff
        /// <summary>
        /// Parses the root certificate from the embedded resource bytes, using a new stream on
        /// every call.
        /// </summary>
        private bbEC01enc.bbECCert_CA_c Get_CA_Certificate_Data()
        {
            using (MemoryStream oMStream = new MemoryStream(bbTacho_Resources.Data))
            {
                bbEC01enc.bbECCert_CA_c oCert = new bbEC01enc.bbECCert_CA_c();

                oCert.Read_From_File(oMStream);

                return oCert;
            }
        }

        /// <summary>
        /// The member state certificate read from the CA certificate file.
        /// Get_Download_Sure_Properties verifies it against the root key.
        /// </summary>
        private Tacho_MemberStateCertificate Get_CertificateAuthorityPublicKey_Certificate()
        {
            return V1C_PROP_EF_CA_Certificate.PROP_MemberStateCertificate;
        }

        /// <summary>
        /// Always returns REAL; no data is checked.
        /// </summary>
        internal Tacho_SureProperties Get_GNSS_Sure_Properties()
        {
            return Tacho_SureProperties.REAL;
        }

        /// <summary>
        /// Checks the download file's signature along a chain of keys. The embedded root key
        /// verifies the card's CA certificate, that certificate's key verifies the card
        /// certificate, and the card's public key recovers the signed block from the signature. The
        /// result is REAL only when the block passes the padding check and its last 20 bytes equal
        /// the SHA-1 of the download data. A missing signature or missing data gives the NEEDS_
        /// values; any other failure, including an exception, gives a result carrying a message.
        /// </summary>
        internal Tacho_SureProperties Get_Download_Sure_Properties(bbTacho_File oTachoFile, Tacho_StructureSet oStructureSet_EF_Card_Download)
        {
            try
            {
                // The signature is tested before the data, so a file lacking both reports
                // NEEDS_SIGN.
                if (oStructureSet_EF_Card_Download.Signature == null || oStructureSet_EF_Card_Download.Signature.Length == 0)
                {
                    return Tacho_SureProperties.NEEDS_SIGN;
                }
                if (oStructureSet_EF_Card_Download.Binary == null || oStructureSet_EF_Card_Download.Binary.Length == 0)
                {
                    return Tacho_SureProperties.NEEDS_DATA;
                }

                // The card certificate is looked up as Gen1 only. If it is missing or empty this
                // throws, and the catch below turns that into a message result.
                Tacho_StructureSet oStructureSet_EF_Card_Certificate = oTachoFile.Get_Matching_Structure_Of(bbTacho_File.Gen1_Driver_EF_Card_Certificate, bbTacho_DataType.Gen1);
                if (null == oStructureSet_EF_Card_Certificate)
                {
                    throw new System.Exception((string)Msg_Card_Certificate_Missing);
                }
                if (oStructureSet_EF_Card_Certificate.Binary == null || oStructureSet_EF_Card_Certificate.Binary.Length == 0)
                {
                    throw new System.Exception((string)Msg_Card_Certificate_Empty);
                }

                bbEC01enc.bbECCert_Card_c oCertCard = new bbEC01enc.bbECCert_Card_c();
                oCertCard.Read_From_Bytes(oStructureSet_EF_Card_Certificate.Binary);

                bbTacho_Structures.Ecc_Hash oEcc_Hash = new bbTacho_Structures.Ecc_Hash();
                oEcc_Hash.Read(oStructureSet_EF_Card_Download.Signature);

                bbEC01enc.bbECCert_CA_c oCertRoot = Get_CA_Certificate_Data();

                // The root modulus and exponent verify the CA certificate, whose recovered key
                // then verifies the card certificate on the next line.
                bbEC01enc.bbECCert_Verified_c oCertCA_Ver = Get_CertificateAuthorityPublicKey_Certificate().Get_Verified_by(oCertRoot.Public_Key_Modulus, oCertRoot.Public_Key_Exponent);

                bbEC01enc.bbECCert_Verified_c oCertCard_Ver = oCertCard.Get_Verified_by(oCertCA_Ver.Cpr_MODULUS, oCertCA_Ver.Cpr_EXPONENT);

                bbBigInteger oBigint = new bbBigInteger(oEcc_Hash.EccTszk);

                // Raises the signature, read as an integer, to the card's public exponent modulo
                // its modulus, giving the signed block as bytes.
                byte[] aDecrypted = oBigint.modPow(oCertCard_Ver.Cpr_EXPONENT.I, oCertCard_Ver.Cpr_MODULUS.I).getBytes();

                // The decrypted value must be the padded block with the SHA-1 digest header; its
                // trailing 20 bytes, the size of a SHA-1 digest, are compared.
                if (!global::덷.DataSignature.HasDigestPadding(aDecrypted))
                {
                    return new Tacho_SureProperties(loc.Exn106_Message);
                }
                byte[] aDecrypted20 = new byte[20];

                // Copies the block's last 20 bytes; a 128-byte block gives bytes 108 to 127.
                Array.Copy(aDecrypted, aDecrypted.Length - 20, aDecrypted20, 0, 20);

                SHA1 oSHA1 = SHA1.Create();

                // The hash covers the download file's data bytes only, not its record header or
                // signature.
                byte[] aComputedHash = oSHA1.ComputeHash(oStructureSet_EF_Card_Download.Binary);
                if (!bbStd.Equal_As_Bytes_Arrays(aComputedHash, aDecrypted20))
                {
                    return new Tacho_SureProperties(loc.Exn106_Message);
                }
                return Tacho_SureProperties.REAL;
            }
            catch (Exception oException)
            {
                // Any exception along the chain, from parsing, verification or the lookups above,
                // becomes a result holding its message instead of propagating.
                return new Tacho_SureProperties(oException.Message);
            }
        }

        /// <summary>
        /// Builds an export file name: the initial of the surname, the first names and the card
        /// number, joined by the separator and canonicalised. The operation prefix and the current
        /// local date and time are then applied through the format string. Two exports in the same
        /// minute get the same name.
        /// </summary>
        internal string Get_Idents_Name()
        {
            string sName = string.Empty;
            string sId = string.Empty;

            // When the surname equals the undefined placeholder, the not-applicable text takes the
            // place of the initial.
            if (V1C_PROP_EF_Identification.PROP_DriverCardHolderIdentification.PROP_CardHolderName.PROP_HolderSurname.Value != d.s_Name_Undefined)
            {
                sId = System.Convert.ToString(V1C_PROP_EF_Identification.PROP_DriverCardHolderIdentification.PROP_CardHolderName.PROP_HolderSurname.Value[0]);
            }
            else
            {
                sId = d.s_Not_Applicable;
            }

            sId = sId + d.Fn_Sep + V1C_PROP_EF_Identification.PROP_DriverCardHolderIdentification.PROP_CardHolderName.PROP_HolderFirstNames.Value;

            sId = sId + d.Fn_Sep + V1C_PROP_EF_Identification.PROP_CardIdentification.PROP_CardNumber.Value;

            sId = String_Extensions.Canonicalize_FileName(sId);

            // The canonicalised identity sits between the operation prefix and the date-time
            // pattern; year, month, day, hour and minute are the format arguments.
            sName = string.Format(d.Fns_Name_Operation + sId + d.Fns_DateTime, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute);

            return sName;
        }

        /// <summary>
        /// Returns the earliest daily activity date, starting from 1 January 2099. With no daily
        /// records, or only records on or after that date, it returns 1 January 2099 itself.
        /// </summary>
        internal DateTime Get_Lowest_Activity_Date()
        {
            DateTime oMinDate = new DateTime(2099, 1, 1);
            foreach (V1C_FileActivity_DailyRecord oDailyRecord in V1C_PROP_EF_Driver_Activity_Data.PROP_CardDriverActivity.PROP_DailyRecords)
            {
                if (oDailyRecord.PROP_ActivityRecordDate.PROP_DateTime < oMinDate)
                {
                    oMinDate = oDailyRecord.PROP_ActivityRecordDate.PROP_DateTime;
                }
            }
            return oMinDate;
        }

        /// <summary>
        /// Returns the latest of the daily activity dates and the last card download time. It
        /// starts from DateTime.MinValue, so no records and no usable download time give MinValue.
        /// </summary>
        internal DateTime Get_Highest_Activity_Date()
        {
            DateTime oMaxDate = DateTime.MinValue;

            foreach (V1C_FileActivity_DailyRecord oDailyRecord in V1C_PROP_EF_Driver_Activity_Data.PROP_CardDriverActivity.PROP_DailyRecords)
            {
                if (oDailyRecord.PROP_ActivityRecordDate.PROP_DateTime > oMaxDate)
                {
                    oMaxDate = oDailyRecord.PROP_ActivityRecordDate.PROP_DateTime;
                }
            }
            // A download time on or after 1 January 2099 is left out. This is the same date
            // Get_Lowest_Activity_Date starts from.
            if (V1C_PROP_EF_Card_Download.PROP_LastCardDownload.PROP_DateTime < new DateTime(2099, 1, 1))
            {
                if (V1C_PROP_EF_Card_Download.PROP_LastCardDownload.PROP_DateTime > oMaxDate)
                {
                    oMaxDate = V1C_PROP_EF_Card_Download.PROP_LastCardDownload.PROP_DateTime;
                }
            }
            return oMaxDate;
        }

        /// <summary>
        /// Prefix text followed by the holder name's own string form.
        /// </summary>
        public override string ToString()
        {
            return d.ToString_V1C_Card + V1C_PROP_EF_Identification.PROP_DriverCardHolderIdentification.PROP_CardHolderName.ToString();
        }
        #endregion
    }

    #endregion

    #region V2C Specific File-Tools.

    /// <summary>
    /// Gen2 counterparts of the wrappers above. They also derive from V1C_Wrapper, so
    /// Attempt_Apply_V1C_Data fills them the same way, and some use _Gen2 or V2 structure types.
    /// </summary>
    internal class V2C_EF_Application_Identification : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount = 0)
        {
            PROP_DriverCardApplicationIdentification.Read(oStream);
        }

        [bbTreezNode("DriverCardApplicationIdentification", false, " = ", null)]
        public Tacho_DriverCardApplicationIdentification_Gen2 PROP_DriverCardApplicationIdentification = new Tacho_DriverCardApplicationIdentification_Gen2();
    }

    /// <summary>
    /// The certificate is read through the ITacho_Readable interface, with iCount passed on; the CA
    /// and link certificate wrappers below do the same.
    /// </summary>
    internal class V2C_EF_Card_MA_Certificate : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            ((ITacho_Readable)PROP_Certificate).Read(oStream, iCount);
        }

        public Tacho_Certificate_Gen2 PROP_Certificate = new Tacho_Certificate_Gen2();
    }

    internal class V2C_EF_Card_Sign_Certificate : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            ((ITacho_Readable)PROP_Certificate).Read(oStream, iCount);
        }

        public Tacho_Certificate_Gen2 PROP_Certificate = new Tacho_Certificate_Gen2();
    }

    internal class V2C_EF_CA_Certificate : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            ((ITacho_Readable)PROP_Certificate).Read(oStream, iCount);
        }

        public Tacho_Certificate_Gen2 PROP_Certificate = new Tacho_Certificate_Gen2();
    }

    internal class V2C_EF_Link_Certificate : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            ((ITacho_Readable)PROP_Certificate).Read(oStream, iCount);
        }

        public Tacho_Certificate_Gen2 PROP_Certificate = new Tacho_Certificate_Gen2();
    }

    internal class V2C_EF_Identification : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardIdentification.Read(oStream);
            PROP_DriverCardHolderIdentification.Read(oStream);
        }

        /// <summary>
        /// Builds a Gen2 wrapper from an already parsed Gen1 one without reading any bytes again.
        /// </summary>
        public static V2C_EF_Identification From_Gen1(V1C_EF_Identification oGen1)
        {
            V2C_EF_Identification oGen2 = new V2C_EF_Identification();
            // The Gen1 structure set is assigned across, so the new wrapper points at the same
            // source set.
            oGen2.StructureSet = oGen1.StructureSet;
            oGen2.PROP_CardIdentification = oGen1.PROP_CardIdentification;
            oGen2.PROP_DriverCardHolderIdentification = oGen1.PROP_DriverCardHolderIdentification;
            return oGen2;
        }

        [bbTreezNode("CardIdentification", false, " = ", null)]
        public Tacho_CardIdentification PROP_CardIdentification = new Tacho_CardIdentification();

        [bbTreezNode("DriverCardHolderIdentification", false, " = ", null)]
        public Tacho_DriverCardHolderIdentification PROP_DriverCardHolderIdentification = new Tacho_DriverCardHolderIdentification();
    }

    /// <summary>
    /// Reads a fixed 4 into the timestamp, like the Gen1 download wrapper, and ignores iCount.
    /// </summary>
    internal class V2C_EF_Card_Download : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_LastCardDownload.Read(oStream, 4);
        }

        [bbTreezNode("LastCardDownload", true, " = ", null)]
        public Tacho_TimeReal PROP_LastCardDownload = new Tacho_TimeReal();
    }

    internal class V2C_EF_Driving_Licence_Info : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardDrivingLicenceInformation.Read(oStream);
        }

        /// <summary>
        /// Like V2C_EF_Identification.From_Gen1: it assigns the structure set and the parsed
        /// licence field across instead of reading.
        /// </summary>
        public static V2C_EF_Driving_Licence_Info From_Gen1(V1C_EF_Driving_Licence_Info oGen1)
        {
            V2C_EF_Driving_Licence_Info oGen2 = new V2C_EF_Driving_Licence_Info();
            oGen2.StructureSet = oGen1.StructureSet;
            oGen2.PROP_CardDrivingLicenceInformation = oGen1.PROP_CardDrivingLicenceInformation;
            return oGen2;
        }

        [bbTreezNode("CardDrivingLicenceInformation", false, " = ", null)]
        public Tacho_CardDrivingLicenceInformation PROP_CardDrivingLicenceInformation = new Tacho_CardDrivingLicenceInformation();
    }

    internal class V2C_EF_Events_Data : V1C_Wrapper
    {
        /// <summary>
        /// Events use Read_Gen2 on the same structure type as Gen1, while the faults wrapper below
        /// keeps the plain Read.
        /// </summary>
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardEventData.Read_Gen2(oStream, iCount);
        }

        [bbTreezNode("CardEventData", false, " = ", null)]
        public Tacho_CardEventData PROP_CardEventData = new Tacho_CardEventData();
    }

    internal class V2C_EF_Faults_Data : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardFaultData.Read(oStream, iCount);
        }

        [bbTreezNode("CardFaultData", false, " = ", null)]
        public Tacho_CardFaultData PROP_CardFaultData = new Tacho_CardFaultData();
    }

    /// <summary>
    /// Activity keeps the Gen1 structure type, with iCount passed on as given.
    /// </summary>
    internal class V2C_EF_Driver_Activity_Data : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardDriverActivity.Read(oStream, iCount);
        }

        [bbTreezNode("CardDriverActivity", false, " = ", null)]
        public Tacho_CardDriverActivity PROP_CardDriverActivity = new Tacho_CardDriverActivity();
    }

    /// <summary>
    /// Vehicles and places below switch to _Gen2 structure types, each taking the caller's count.
    /// </summary>
    internal class V2C_EF_Vehicles_Used : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardVehiclesUsed.Read(oStream, iCount);
        }

        [bbTreezNode("CardVehiclesUsed", false, " = ", null)]
        public Tacho_CardVehiclesUsed_Gen2 PROP_CardVehiclesUsed = new Tacho_CardVehiclesUsed_Gen2();
    }

    internal class V2C_EF_Places : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardPlaceDailyWorkPeriod.Read(oStream, iCount);
        }

        [bbTreezNode("CardPlaceDailyWorkPeriod", false, " = ", null)]
        public Tacho_CardPlaceDailyWorkPeriod_Gen2 PROP_CardPlaceDailyWorkPeriod = new Tacho_CardPlaceDailyWorkPeriod_Gen2();
    }

    internal class V2C_EF_Current_Usage : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardCurrentUse.Read(oStream);
        }

        [bbTreezNode("CardCurrentUse", false, " = ", null)]
        public Tacho_CardCurrentUse PROP_CardCurrentUse = new Tacho_CardCurrentUse();
    }

    internal class V2C_EF_Control_Activity_Data : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardControlActivityDataRecord.Read(oStream);
        }

        [bbTreezNode("CardControlActivityDataRecord", false, " = ", null)]
        public Tacho_CardControlActivityDataRecord PROP_CardControlActivityDataRecord = new Tacho_CardControlActivityDataRecord();
    }

    /// <summary>
    /// Gen2 specific conditions take iCount, whereas the Gen1 wrapper reads one fixed structure.
    /// </summary>
    internal class V2C_EF_Specific_Conditions : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_SpecificConditions.Read(oStream, iCount);
        }

        [bbTreezNode("SpecificConditions", false, " = ", null)]
        public Tacho_SpecificConditions_Gen2 PROP_SpecificConditions = new Tacho_SpecificConditions_Gen2();
    }

    /// <summary>
    /// This wrapper and those below cover identifiers that appear only in the Gen2 groups of
    /// bbTacho_File, from 0x0523 upward.
    /// </summary>
    internal class V2C_EF_VehicleUnitsUsed : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardVehicleUnitsUsed.Read(oStream, iCount);
        }

        [bbTreezNode("CardVehicleUnitsUsed", false, " = ", null)]
        public Tacho_CardVehicleUnitsUsed PROP_CardVehicleUnitsUsed = new Tacho_CardVehicleUnitsUsed();
    }

    /// <summary>
    /// Passes the caller's count to the accumulated-driving structure.
    /// </summary>
    internal class V2C_EF_GNSS_Places : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_GNSSAccumulatedDriving.Read(oStream, iCount);
        }

        [bbTreezNode("GNSSAccumulatedDriving", false, " = ", null)]
        public Tacho_GNSSAccumulatedDriving PROP_GNSSAccumulatedDriving = new Tacho_GNSSAccumulatedDriving();
    }

    /// <summary>
    /// Reads one fixed structure and ignores iCount.
    /// </summary>
    internal class V2C_EF_Application_Identification_V2 : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_DriverCardApplicationIdentificationV2.Read(oStream);
        }

        [bbTreezNode("DriverCardApplicationIdentificationV2", false, " = ", null)]
        public Tacho_DriverCardApplicationIdentificationV2 PROP_DriverCardApplicationIdentificationV2 = new Tacho_DriverCardApplicationIdentificationV2();
    }

    /// <summary>
    /// Passes the caller's count on; the GNSS authentication, border crossing and load wrappers
    /// below do the same with their own structures.
    /// </summary>
    internal class V2C_EF_Places_Authentication : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardPlaceAuthDailyWorkPeriod.Read(oStream, iCount);
        }

        [bbTreezNode("CardPlaceAuthDailyWorkPeriod", false, " = ", null)]
        public Tacho_CardPlaceAuthDailyWorkPeriod PROP_CardPlaceAuthDailyWorkPeriod = new Tacho_CardPlaceAuthDailyWorkPeriod();
    }

    internal class V2C_EF_GNSS_Places_Authentication : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_GNSSAuthAccumulatedDriving.Read(oStream, iCount);
        }

        [bbTreezNode("GNSSAuthAccumulatedDriving", false, " = ", null)]
        public Tacho_GNSSAuthAccumulatedDriving PROP_GNSSAuthAccumulatedDriving = new Tacho_GNSSAuthAccumulatedDriving();
    }

    internal class V2C_EF_Border_Crossings : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardBorderCrossings.Read(oStream, iCount);
        }

        [bbTreezNode("CardBorderCrossings", false, " = ", null)]
        public Tacho_CardBorderCrossings PROP_CardBorderCrossings = new Tacho_CardBorderCrossings();
    }

    internal class V2C_EF_Load_Unload_Operations : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardLoadUnloadOperations.Read(oStream, iCount);
        }

        [bbTreezNode("CardLoadUnloadOperations", false, " = ", null)]
        public Tacho_CardLoadUnloadOperations PROP_CardLoadUnloadOperations = new Tacho_CardLoadUnloadOperations();
    }

    /// <summary>
    /// Passes the caller's iCount to the load type entries reader, like the other list-style Gen2
    /// wrappers.
    /// </summary>
    internal class V2C_EF_Load_Type_Entries : V1C_Wrapper
    {
        public override void Read(Stream oStream, int iCount)
        {
            PROP_CardLoadTypeEntries.Read(oStream, iCount);
        }

        [bbTreezNode("CardLoadTypeEntries", false, " = ", null)]
        public Tacho_CardLoadTypeEntries PROP_CardLoadTypeEntries = new Tacho_CardLoadTypeEntries();
    }

    #endregion
}
