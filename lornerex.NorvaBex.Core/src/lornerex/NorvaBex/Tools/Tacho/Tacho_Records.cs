using System.Collections.Generic;
using System.IO;

// The record readers of the card files under the names bbTacho_File_Identification gives them:
// each is the card model's record of the same file, with the Read calls and PROP_ values the
// V1C_/V2C_ readers use.

namespace lornerex.NorvaBex.Tools.Tacho
{
    /// <summary>A reader of a record whose size or count the caller hands in.</summary>
    internal interface ITacho_Readable
    {
        void Read(Stream oStream, int iCount);
    }

    internal class Tacho_TimeReal : 돛.뎬
    {
        public void Read(Stream oStream, int iCount = 4) => 덷(oStream, iCount);

        public System.DateTime PROP_DateTime => Value;
    }

    internal class Tacho_DriverCardApplicationIdentification : 돎.DriverCardApplicationIdentification
    {
        public Tacho_DriverCardApplicationIdentification() : base(false)
        {
        }

        protected Tacho_DriverCardApplicationIdentification(bool bGen2) : base(bGen2)
        {
        }

        public void Read(Stream oStream) => 덷(oStream);

        public byte PROP_EventsPerTypeRecord => acn;
        public byte PROP_FaultsPerTypeRecord => 돎;
        public ushort PROP_ActivityStructureLength => aco;
        public ushort PROP_CardVehicleRecords => acp;
        public ushort PROP_CardPlaceRecords => 돛;
    }

    internal class Tacho_DriverCardApplicationIdentification_Gen2 : Tacho_DriverCardApplicationIdentification
    {
        public Tacho_DriverCardApplicationIdentification_Gen2() : base(true)
        {
        }
    }

    internal class Tacho_DriverCardApplicationIdentificationV2 : 돎.DriverCardApplicationIdentificationV2
    {
        public void Read(Stream oStream) => 덷(oStream);
    }

    internal class Tacho_CardIdentification : 돎.CardIdentification
    {
        public void Read(Stream oStream) => 덷(oStream);

        public TachoData.CardNumber PROP_CardNumber => abq;
    }

    internal class Tacho_DriverCardHolderIdentification : 돎.DriverCardHolderIdentification
    {
        public void Read(Stream oStream) => 덷(oStream);

        public 덷.뎉 PROP_CardHolderName => abx;
    }

    internal class Tacho_CardDrivingLicenceInformation : 뎡.CardDrivingLicenceInformation
    {
        public void Read(Stream oStream) => 덷(oStream);
    }

    internal class Tacho_CardEventData : 돎.CardEventData
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);

        /// <summary>The second generation holds more event groups; the groups fill the file either way.</summary>
        public void Read_Gen2(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_CardFaultData : 돎.CardFaultData
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class V1C_FileActivity_DailyRecord : 돎.CardActivityDailyRecord
    {
        public V1C_FileActivity_DailyRecord()
        {
            ado = new Tacho_TimeReal();
        }

        public Tacho_TimeReal PROP_ActivityRecordDate => (Tacho_TimeReal)ado;
    }

    internal class Tacho_CardDriverActivity : 돎.CardDriverActivity
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);

        protected override 돎.CardActivityDailyRecord NewRecord() => new V1C_FileActivity_DailyRecord();

        public IEnumerable<돎.CardActivityDailyRecord> PROP_DailyRecords => adr;
    }

    internal class Tacho_CardVehiclesUsed : 돎.CardVehiclesUsed
    {
        public Tacho_CardVehiclesUsed() : base(false)
        {
        }

        protected Tacho_CardVehiclesUsed(bool bGen2) : base(bGen2)
        {
        }

        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_CardVehiclesUsed_Gen2 : Tacho_CardVehiclesUsed
    {
        public Tacho_CardVehiclesUsed_Gen2() : base(true)
        {
        }
    }

    internal class Tacho_CardPlaceDailyWorkPeriod : 돎.CardPlaceDailyWorkPeriod
    {
        public Tacho_CardPlaceDailyWorkPeriod() : base(false)
        {
        }

        protected Tacho_CardPlaceDailyWorkPeriod(bool bGen2) : base(bGen2)
        {
        }

        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_CardPlaceDailyWorkPeriod_Gen2 : Tacho_CardPlaceDailyWorkPeriod
    {
        public Tacho_CardPlaceDailyWorkPeriod_Gen2() : base(true)
        {
        }
    }

    internal class Tacho_CardCurrentUse : 돎.CardCurrentUse
    {
        public void Read(Stream oStream) => 덷(oStream);
    }

    internal class Tacho_CardControlActivityDataRecord : 돎.CardControlActivityDataRecord
    {
        public void Read(Stream oStream) => 덷(oStream);
    }

    internal class Tacho_SpecificConditionRecords : 덷.SpecificConditionsGen1
    {
        public void Read(Stream oStream) => 덷(oStream);
    }

    internal class Tacho_SpecificConditions_Gen2 : 돎.CardSpecificConditions
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_CardVehicleUnitsUsed : 돎.CardVehicleUnitsUsed
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_GNSSAccumulatedDriving : 돎.CardGnssAccumulatedDriving
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_CardPlaceAuthDailyWorkPeriod : 돎.CardAuthenticationRecords
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_GNSSAuthAccumulatedDriving : 돎.CardAuthenticationRecords
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_CardBorderCrossings : 돎.CardBorderCrossings
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_CardLoadUnloadOperations : 돎.CardLoadUnloadOperations
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    internal class Tacho_CardLoadTypeEntries : 돎.CardLoadTypeEntries
    {
        public void Read(Stream oStream, int iCount) => 덷(oStream, iCount);
    }

    /// <summary>A second generation certificate, read whole (its size is the file's).</summary>
    internal class Tacho_Certificate_Gen2 : 돛.뎪, ITacho_Readable
    {
    }

    /// <summary>A first generation card certificate (signature, key remainder, authority reference: 194 bytes).</summary>
    internal class Tacho_Certificate : bbEC01enc.bbECCert_Card_c
    {
        public void Read_Certificate(Stream oStream) => Read_From_Stream(oStream);
    }

    /// <summary>A first generation member state certificate: the same layout, recovered with the root key.</summary>
    internal class Tacho_MemberStateCertificate : Tacho_Certificate
    {
    }

    /// <summary>
    /// How sure a value of the card is: real (checked), or the data or signature to check it is
    /// missing, or the message of a failed check.
    /// </summary>
    internal class Tacho_SureProperties
    {
        public static readonly Tacho_SureProperties REAL = new Tacho_SureProperties(bbTacho_Defaults.s_Sure_Real);
        public static readonly Tacho_SureProperties NEEDS_SIGN = new Tacho_SureProperties(bbTacho_Defaults.s_Sure_Needs_Sign);
        public static readonly Tacho_SureProperties NEEDS_DATA = new Tacho_SureProperties(bbTacho_Defaults.s_Sure_Needs_Data);

        public string Message;

        public Tacho_SureProperties(string sMessage)
        {
            Message = sMessage;
        }

        public override string ToString() => Message;
    }

    internal static class bbTacho_Structures
    {
        /// <summary>The signature of a first generation file (128 bytes).</summary>
        internal class Ecc_Hash
        {
            public byte[] EccTszk = new byte[0];

            public void Read(byte[] aData)
            {
                using (MemoryStream oStream = new MemoryStream(aData))
                {
                    bbStd.Read_From_Stream(oStream, out EccTszk, 128);
                }
            }
        }

        internal static class bbTacho_Values_Localized
        {
            public static lornerex.App.Localization.bbLoc Exn106_Message = new lornerex.App.Localization.bbLoc(bbTacho_Defaults.s_Loc_Key_Signature_Invalid, bbTacho_Defaults.s_Loc_Text_Signature_Invalid, lornerex.App.Localization.bbLocalizationPriority.Normal, null);
        }
    }
}

namespace lornerex.NorvaBex.Tools
{
    /// <summary>
    /// The first generation certificates (RSA with message recovery): the European root key, a
    /// card or member state certificate, and the key a certificate yields once verified.
    /// </summary>
    internal static class bbEC01enc
    {
        /// <summary>A big-endian number of a key.</summary>
        internal class bbECNumber_c
        {
            public byte[] Bytes = new byte[0];

            public bbBigInteger I => new bbBigInteger(Bytes);
        }

        /// <summary>The European root public key: key identifier (8), modulus (128), exponent (8).</summary>
        internal class bbECCert_CA_c
        {
            public byte[] Key_Identifier = new byte[0];
            public bbECNumber_c Public_Key_Modulus = new bbECNumber_c();
            public bbECNumber_c Public_Key_Exponent = new bbECNumber_c();

            public void Read_From_File(Stream oStream)
            {
                Tacho.bbStd.Read_From_Stream(oStream, out Key_Identifier, 8);
                Tacho.bbStd.Read_From_Stream(oStream, out Public_Key_Modulus.Bytes, 128);
                Tacho.bbStd.Read_From_Stream(oStream, out Public_Key_Exponent.Bytes, 8);
            }
        }

        /// <summary>The key of a verified certificate.</summary>
        internal class bbECCert_Verified_c
        {
            public bbECNumber_c Cpr_MODULUS = new bbECNumber_c();
            public bbECNumber_c Cpr_EXPONENT = new bbECNumber_c();
        }

        /// <summary>A certificate: signature (128), key remainder (58), authority reference (8).</summary>
        internal class bbECCert_Card_c
        {
            private readonly 덷.Certificate m_Certificate = new 덷.Certificate();

            public void Read_From_Stream(Stream oStream) => m_Certificate.Read(oStream);

            public void Read_From_Bytes(byte[] aData) => m_Certificate.Read(aData);

            /// <summary>
            /// Recovers the certificate content with the issuer's key; throws when the recovered
            /// value or its hash does not match.
            /// </summary>
            public bbECCert_Verified_c Get_Verified_by(bbECNumber_c oModulus, bbECNumber_c oExponent)
            {
                var oKeyExponent = new 덷.PublicKeyExponent { exponent = oExponent.Bytes };
                var oKeyModulus = new 덷.PublicKeyModulus { modulus = oModulus.Bytes };
                덷.CertificateContent oContent = m_Certificate.Recover(oKeyExponent, oKeyModulus);
                var oVerified = new bbECCert_Verified_c();
                oVerified.Cpr_MODULUS.Bytes = oContent.modulus.modulus;
                oVerified.Cpr_EXPONENT.Bytes = oContent.exponent.exponent;
                return oVerified;
            }
        }
    }
}
