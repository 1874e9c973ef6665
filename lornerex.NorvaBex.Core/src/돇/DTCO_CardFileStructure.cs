/*
 * Maps the files read from a tachograph card image onto typed objects and derives summary data
 * from them. DriverCard's constructor decides which generations are present by looking up file
 * 0x0501 for each generation. It then builds DriverCardStructureG1 and/or DriverCardG2, which pull
 * their files from the shared CardFileSet through TryApply. Queries for holder information, file
 * name, first and last activity, download and usage times and signature status prefer the G2
 * objects and fall back to G1. The small reader classes forward ReadData's stream, and sometimes
 * its count, to one record object. The G2 signature check walks from the signing certificate to
 * the CA certificate and then to a root certificate loaded from resources, turning any exception
 * into a failure status.
 */
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Tools;
using d;
using System;
using System.IO;

namespace 돎
{
    /// <summary>
    /// Second generation driver card structure.
    /// </summary>
    internal class DriverCardG2
    {
        #region Structure
        /// <summary>
        /// Every field below starts as a fresh instance, so none is null before or after
        /// construction; the constructor hands most of them to TryApply with their file identifier,
        /// and the label in the attribute is the only argument that differs between fields.
        /// </summary>
        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Application_Identification", true, " : ", "SignatureValue")]
        public global::돇.DriverApplicationIdentificationG2 anp = new global::돇.DriverApplicationIdentificationG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_CardMA_Certificate", true, " : ", "SignatureValue")]
        public global::돇.CardMaCertificateG2 anq = new global::돇.CardMaCertificateG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_CardSign_Certificate", true, " : ", "SignatureValue")]
        public global::돇.CardSignCertificateG2 anr = new global::돇.CardSignCertificateG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_CA_Certificate", true, " : ", "SignatureValue")]
        public global::돇.CaCertificateG2 ans = new global::돇.CaCertificateG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Link_Certificate", true, " : ", "SignatureValue")]
        public global::돇.LinkCertificateG2 ant = new global::돇.LinkCertificateG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Identification", true, " : ", "SignatureValue")]
        public global::돇.DriverIdentificationG2 anu = new global::돇.DriverIdentificationG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Card_Download", true, " : ", "SignatureValue")]
        public global::돇.DriverCardDownloadG2 anv = new global::돇.DriverCardDownloadG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Driving_Licence_Info", true, " : ", "SignatureValue")]
        public global::돇.DrivingLicenceInfoG2 anw = new global::돇.DrivingLicenceInfoG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Events_Data", true, " : ", "SignatureValue")]
        public global::돇.EventsDataG2 anx = new global::돇.EventsDataG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Faults_Data", true, " : ", "SignatureValue")]
        public global::돇.FaultsDataG2 any = new global::돇.FaultsDataG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Driver_Activity_Data", true, " : ", "SignatureValue")]
        public global::돇.DriverActivityG2 anz = new global::돇.DriverActivityG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Vehicles_Used", true, " : ", "SignatureValue")]
        public global::돇.VehiclesUsedG2 aoa = new global::돇.VehiclesUsedG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Places", true, " : ", "SignatureValue")]
        public global::돇.PlacesG2 aob = new global::돇.PlacesG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Current_Usage", true, " : ", "SignatureValue")]
        public global::돇.CurrentUsageG2 aoc = new global::돇.CurrentUsageG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Control_Activity_Data", true, " : ", "SignatureValue")]
        public global::돇.ControlActivityDataG2 aod = new global::돇.ControlActivityDataG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Specific_Conditions", true, " : ", "SignatureValue")]
        public global::돇.SpecificConditionsG2 aoe = new global::돇.SpecificConditionsG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_VehicleUnits_Used", true, " : ", "SignatureValue")]
        public global::돇.VehicleUnitsUsedG2 aof = new global::돇.VehicleUnitsUsedG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_GNSS_Places", true, " : ", "SignatureValue")]
        public global::돇.GnssPlacesG2 aog = new global::돇.GnssPlacesG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Application_Identification_V2", true, " : ", "SignatureValue")]
        public global::돇.DriverApplicationIdentificationV2 aoh = new global::돇.DriverApplicationIdentificationV2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Places_Authentication", true, " : ", "SignatureValue")]
        public global::돇.PlacesAuthenticationG2 aoi = new global::돇.PlacesAuthenticationG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_GNSS_Places_Authentication", true, " : ", "SignatureValue")]
        public global::돇.GnssPlacesAuthenticationG2 aoj = new global::돇.GnssPlacesAuthenticationG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Border_Crossings", true, " : ", "SignatureValue")]
        public global::돇.BorderCrossingsG2 aok = new global::돇.BorderCrossingsG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Load_Unload_Operations", true, " : ", "SignatureValue")]
        public global::돇.LoadUnloadOperationsG2 aol = new global::돇.LoadUnloadOperationsG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_Load_Type_Entries", true, " : ", "SignatureValue")]
        public global::돇.LoadTypeEntriesG2 aom = new global::돇.LoadTypeEntriesG2();

        [lornerex.NorvaBex.Tools.bbTreezNode("EF_VU_Configuration", true, " : ", "SignatureValue")]
        public global::돇.VuConfigurationG2 aon = new global::돇.VuConfigurationG2();
        #endregion

        #region Constructor
        internal DriverCardG2(CardFileSet structure)
        {
            // anp is applied before any other file because the counts passed further down are read
            // from anp.amo at call time; moving this line down would pass the values held by the
            // still-empty object.
            structure.TryApply(anp, 0x0501, CardGeneration.돎, true, 0, false, false);
            structure.TryApply(anq, 0xC100, CardGeneration.돎, false, 0, false, true);
            structure.TryApply(anr, 0xC101, CardGeneration.돎, true, 0, false, true);
            structure.TryApply(ans, 0xC108, CardGeneration.돎, true, 0, false, true);
            structure.TryApply(ant, 0xC109, CardGeneration.돎, false, 0, false, true);
            structure.TryApply(anu, 0x0520, CardGeneration.돎, true, 0, false, false);
            structure.TryApply(anv, 0x050E, CardGeneration.돎, false, 0, false, false);
            structure.TryApply(anw, 0x0521, CardGeneration.돎, false, 0, false, false);
            // The fifth argument is a count cast to int from anp.amo. For example, if that member
            // held 12, TryApply receives 12 for the events file; files applied with 0 take no
            // count from the identification.
            structure.TryApply(anx, 0x0502, CardGeneration.돎, true, (int)anp.amo.acn, false, false);
            structure.TryApply(any, 0x0503, CardGeneration.돎, true, (int)anp.amo.돎, false, false);
            structure.TryApply(anz, 0x0504, CardGeneration.돎, true, (int)anp.amo.aco, false, false);
            structure.TryApply(aoa, 0x0505, CardGeneration.돎, true, (int)anp.amo.acp, false, false);
            structure.TryApply(aob, 0x0506, CardGeneration.돎, true, (int)anp.amo.돛, false, false);
            structure.TryApply(aoc, 0x0507, CardGeneration.돎, true, 0, false, false);
            structure.TryApply(aod, 0x0508, CardGeneration.돎, true, 0, false, false);
            structure.TryApply(aoe, 0x0522, CardGeneration.돎, true, (int)anp.amo.돖, false, false);
            structure.TryApply(aof, 0x0523, CardGeneration.돎, true, (int)anp.amo.뎜, false, false);
            structure.TryApply(aog, 0x0524, CardGeneration.돎, true, (int)anp.amo.돇, false, false);
            // TryApply returns a flag, and the five later files are attempted only when the 0x0525
            // file applies; on cards without it, aoi through aom stay as their initial empty
            // instances.
            if (structure.TryApply(aoh, 0x0525, CardGeneration.돎, false, 0, false, false))
            {
                structure.TryApply(aoi, 0x0526, CardGeneration.돎, false, (int)anp.amo.돛, false, false);
                structure.TryApply(aoj, 0x0527, CardGeneration.돎, false, (int)anp.amo.돇, false, false);
                // These three counts come from aoh.ani, which is filled by the 0x0525 call just
                // above, which is why they are nested under its success.
                structure.TryApply(aok, 0x0528, CardGeneration.돎, false, (int)aoh.ani.돎, false, false);
                structure.TryApply(aol, 0x0529, CardGeneration.돎, false, (int)aoh.ani.돛, false, false);
                structure.TryApply(aom, 0x0530, CardGeneration.돎, false, (int)aoh.ani.돇, false, false);
            }
        }
        #endregion

        #region Signature
        /// <summary>
        /// Checks the whole G2 card over two links: the signing certificate anr.amq against the CA
        /// certificate ans.amr, then the CA certificate against a root built from resources. A
        /// missing certificate returns a level-돖 status at once. Every other failure, including the
        /// mismatches thrown below and any exception from the certificate calls, is caught and
        /// returned as a level-돖 status carrying the exception message. 뎡() is returned only when
        /// no step throws.
        /// </summary>
        internal global::덷.SignatureStatus 덷()
        {
            try
            {
                global::돛.뎪 signCertificate = anr.amq;
                global::돛.뎪 caCertificate = ans.amr;
                if (signCertificate == null)
                {
                    return new global::덷.SignatureStatus(global::덷.ValidationLevel.돖, hb.돇덯());
                }
                if (caCertificate == null)
                {
                    return new global::덷.SignatureStatus(global::덷.ValidationLevel.돖, hb.돇덺());
                }
                signCertificate.돎();
                caCertificate.돎();
                // The signing certificate's ls value must equal the CA certificate's lv value,
                // compared through their 덷 results; a mismatch throws here, so no body or
                // signature is handed on.
                if (signCertificate.ls.덷() != caCertificate.lv.덷())
                {
                    throw new Exception(hb.돇덴());
                }
                // The signing certificate's body and its 돖 bytes go to the CA certificate's 덷; an
                // exception from that call ends the method through the catch.
                byte[] body = signCertificate.덷();
                byte[] signature = signCertificate.돖;
                caCertificate.덷(body, signature);

                /* Check the CA certificate against the root certificate. */
                global::돛.뎪 rootCertificate = new global::돛.뎪();
                // A new root object is built from the embedded Data_Gen2 resource on every call,
                // so nothing carries over between checks.
                rootCertificate.덷(lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data_Gen2);
                rootCertificate.돎();
                // Same link test one level up: the CA certificate's ls must equal the root's lv
                // before the CA body and signature are passed to the root.
                if (caCertificate.ls.덷() != rootCertificate.lv.덷())
                {
                    throw new Exception(hb.돇돨());
                }
                body = caCertificate.덷();
                signature = caCertificate.돖;
                rootCertificate.덷(body, signature);
                return global::덷.SignatureStatus.뎡();
            }
            catch (Exception ex)
            {
                return new global::덷.SignatureStatus(global::덷.ValidationLevel.돖, ex.Message);
            }
        }

        /// <summary>
        /// Checks a single unit. A unit with no signature bytes returns 뎜(), and one with a
        /// signature but no binary returns 돖(); neither case touches the certificates. When both
        /// are empty, the first test wins and 뎜() is returned. Otherwise the unit's binary and
        /// signature go to the signing certificate's 덷. Any exception, including the one thrown
        /// when anr.amq is missing, becomes a status built from its message.
        /// </summary>
        public global::덷.SignatureStatus 덷(CardFileSet structure, lornerex.NorvaBex.Tools.Tacho.Tacho_StructureSet unit)
        {
            try
            {
                if (unit.GetSignature() == null || unit.GetSignature().Length == 0)
                {
                    return global::덷.SignatureStatus.뎜();
                }
                if (unit.GetBinary() == null || unit.GetBinary().Length == 0)
                {
                    return global::덷.SignatureStatus.돖();
                }
                if (anr == null || anr.amq == null)
                {
                    throw new Exception(hb.돇뎅());
                }
                anr.amq.덷(unit.GetBinary(), unit.GetSignature());
                return global::덷.SignatureStatus.뎡();
            }
            catch (Exception ex)
            {
                return new global::덷.SignatureStatus(ex.Message);
            }
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// Builds the download file name from the first-name field, the surname and the card
        /// number, then adds a time stamp from the current local time. The first-name part becomes
        /// its initial.
        /// </summary>
        public string 돎()
        {
            string name = string.Empty;
            // The first-name string is compared with hb.돏(); when it differs, only its first
            // character is kept, otherwise hb.데() is used in its place.
            if (anu.amu.abx.돎.us != hb.돏())
            {
                name = Convert.ToString(anu.amu.abx.돎.us[0]);
            }
            else
            {
                name = hb.데();
            }
            // Surname and then card number are appended, each after the same hb.돇뎩() separator,
            // and the joined text goes through Canonicalize_FileName before formatting.
            name = name + hb.돇뎩() + anu.amu.abx.vm.us;
            name = name + hb.돇뎩() + anu.amt.abq.ul;
            name = lornerex.App.String_Extensions.Canonicalize_FileName(name);
            // Prefix, name and suffix together form the format pattern; arguments 0 to 4 are year,
            // month, day, hour and minute, each read from DateTime.Now.
            return string.Format(hb.돇돍() + name + hb.돇돓(),
                DateTime.Now.Year,
                DateTime.Now.Month,
                DateTime.Now.Day,
                DateTime.Now.Hour,
                DateTime.Now.Minute);
        }

        /// <summary>
        /// Returns the earliest date among the daily activity records in anz.amz.adr. If the list
        /// is empty or every record is later than the 2099 starting value, that starting value is
        /// returned unchanged.
        /// </summary>
        public DateTime 돛()
        {
            DateTime earliest = new DateTime(2099, 1, 1);
            foreach (CardActivityDailyRecord record in anz.amz.adr)
            {
                if (record.ado.돛 < earliest)
                {
                    earliest = record.ado.돛;
                }
            }
            return earliest;
        }

        /// <summary>
        /// Starts at DateTime.MinValue, takes the latest daily record date, then moves up to the
        /// download stamp anv.amv.돛 when that stamp is before 2050 and later than every record.
        /// Example: records on the 3rd and 8th with a download on the 10th return the 10th. A stamp
        /// of 2050 or later is ignored, and the 8th is returned.
        /// </summary>
        public DateTime 돇()
        {
            DateTime latest = DateTime.MinValue;
            foreach (CardActivityDailyRecord record in anz.amz.adr)
            {
                if (record.ado.돛 > latest)
                {
                    latest = record.ado.돛;
                }
            }
            if (anv.amv.돛 < new DateTime(2050, 1, 1)
                && anv.amv.돛 > latest)
            {
                latest = anv.amv.돛;
            }
            return latest;
        }
        #endregion

        #region System.Object overrides
        public override string ToString()
        {
            // Text is the hb.돇뎑() prefix followed by the holder name record's own ToString.
            return hb.돇뎑() + anu.amu.abx.ToString();
        }
        #endregion
    }
}

namespace 돇
{
    /// <summary>
    /// Reads the VU configuration file by passing both the stream and the count to
    /// CardVuConfigurations.
    /// </summary>
    internal class VuConfigurationG2 : global::돎.CardFileReader
    {
        #region Structure
        [lornerex.NorvaBex.Tools.bbTreezNode("VuConfiguration", false, " = ", null)]
        public global::돎.CardVuConfigurations ano = new global::돎.CardVuConfigurations();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            this.ano.덷(stream, count);
        }
        #endregion
    }

    /// <summary>
    /// Represents the standard tachograph driver card.
    /// </summary>
    internal class DriverCard : global::돎.TachographCard
    {
        #region Structure
        /// <summary>
        /// Either generation field may be null, because each is set only when its generation's
        /// 0x0501 file exists; the constructor makes sure at least one is set.
        /// </summary>
        [lornerex.NorvaBex.Tools.bbTreezNode("G1", false, " = ", null)]
        public global::돎.DriverCardStructureG1 aoo;

        [lornerex.NorvaBex.Tools.bbTreezNode("G2", false, " = ", null)]
        public global::돎.DriverCardG2 aop;
        #endregion

        #region Constructor
        public DriverCard(global::돎.CardFileSet structure) : base(structure)
        {
            // The presence of file 0x0501 for a generation is the only test for building that
            // generation's structure, and both can be built from one file set.
            if (structure.FindSet(0x0501, global::돎.CardGeneration.덷) != null)
            {
                aoo = new global::돎.DriverCardStructureG1(structure);
            }
            if (structure.FindSet(0x0501, global::돎.CardGeneration.돎) != null)
            {
                aop = new global::돎.DriverCardG2(structure);
            }
            // With neither generation present, construction throws; 돎 below relies on this when it
            // falls back to aoo without a null check.
            if (aoo == null && aop == null)
            {
                throw new Exception(hb.덵돀());
            }
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// G2 data wins whenever aop exists, even when G1 data is also present. Both branches fill
        /// the same fields over parallel paths: G2 from anu and anw, G1 from amb and amd. Both set
        /// the holder address to hb.돏() rather than to card data.
        /// </summary>
        public override TachoCardInfo 돖()
        {
            if (aop != null)
            {
                // Translate from the G2 structures.
                TachoCardInfo info = new TachoCardInfo();
                info.CardIdentification.CardType = TachoCardType.DriverCard;
                // The raw tx value is cast to Nation and written twice, once on the info and once
                // on its CardIdentification.
                info.CardIssuingMemberState = (Nation)aop.anu.amt.abp.tx;
                info.CardIssuingAuthorityName = aop.anu.amt.abr.us;
                info.CardIssueDate = aop.anu.amt.abt.돛;
                info.CardValidityBegin = aop.anu.amt.돎.돛;
                info.CardExpiry = aop.anu.amt.돛.돛;
                info.CardIdentification.CardIssuingMemberState = (Nation)aop.anu.amt.abp.tx;
                info.CardIdentification.CardNumber = aop.anu.amt.abq.ul;
                info.CardIdentification.CardReplacementIndex = aop.anu.amt.abq.um.ui;
                info.CardIdentification.CardRenewalIndex = aop.anu.amt.abq.un.uj;
                info.CardHolder.Address = hb.돏();
                info.CardHolder.FirstName = aop.anu.amu.abx.돎.us;
                info.CardHolder.Surname = aop.anu.amu.abx.vm.us;
                info.CardHolder.PreferredLanguage = aop.anu.amu.abz.abw;
                info.CardHolder.BirthDate = aop.anu.amu.aby.덷();
                info.CardHolder.DrivingLicenseInfo.DrivingLicenseNumber = aop.anw.amw.adg;
                info.CardHolder.DrivingLicenseInfo.DrivingLicenseIssuingNation = (Nation)aop.anw.amw.adf.tx;
                info.CardHolder.DrivingLicenseInfo.DrivingLicenseIssuingAuthority = aop.anw.amw.ade.us;
                return info;
            }
            else if (aoo != null)
            {
                // Translate from the G1 structures.
                TachoCardInfo info = new TachoCardInfo();
                info.CardIdentification.CardType = TachoCardType.DriverCard;
                info.CardIssuingMemberState = (Nation)aoo.amb.alm.abp.tx;
                info.CardIssuingAuthorityName = aoo.amb.alm.abr.us;
                info.CardIssueDate = aoo.amb.alm.abt.돛;
                info.CardValidityBegin = aoo.amb.alm.돎.돛;
                info.CardExpiry = aoo.amb.alm.돛.돛;
                info.CardIdentification.CardIssuingMemberState = (Nation)aoo.amb.alm.abp.tx;
                info.CardIdentification.CardNumber = aoo.amb.alm.abq.ul;
                info.CardIdentification.CardReplacementIndex = aoo.amb.alm.abq.um.ui;
                info.CardIdentification.CardRenewalIndex = aoo.amb.alm.abq.un.uj;
                info.CardHolder.Address = hb.돏();
                info.CardHolder.FirstName = aoo.amb.aln.abx.돎.us;
                info.CardHolder.Surname = aoo.amb.aln.abx.vm.us;
                info.CardHolder.PreferredLanguage = aoo.amb.aln.abz.abw;
                info.CardHolder.BirthDate = aoo.amb.aln.aby.덷();
                info.CardHolder.DrivingLicenseInfo.DrivingLicenseNumber = aoo.amd.alp.adg;
                info.CardHolder.DrivingLicenseInfo.DrivingLicenseIssuingNation = (Nation)aoo.amd.alp.adf.tx;
                info.CardHolder.DrivingLicenseInfo.DrivingLicenseIssuingAuthority = aoo.amd.alp.ade.us;
                return info;
            }
            else
            {
                throw new Exception(hb.덵뎚());
            }
        }

        /// <summary>
        /// Builds a Driver from 돖's result, so it follows the same G2-first rule and throws
        /// whatever 돖 throws. The nested initializers without new fill the existing
        /// PersonalInformation and FullName objects in place.
        /// </summary>
        public Driver 뎜()
        {
            lornerex.NorvaBex.API.Interface.TachoCardInfo info = 돖();
            lornerex.NorvaBex.API.Interface.Driver driver =
                new lornerex.NorvaBex.API.Interface.Driver
                {
                    Identity = info.CardIdentification.ToDriverIdentity(),
                    PersonalInformation =
                    {
                        FullName =
                        {
                            Surname = info.CardHolder.Surname,
                            FirstName = info.CardHolder.FirstName
                        },
                        DateOfBirth = info.CardHolder.BirthDate
                    },
                    DrivingLicenseInfo = info.CardHolder.DrivingLicenseInfo
                };
            return driver;
        }

        /// <summary>
        /// Latest of the current-usage stamps of both generations, each counted only when its
        /// agb.덷() is true; DateTime.MinValue is returned when neither qualifies.
        /// </summary>
        public DateTime 뎡()
        {
            DateTime latest = DateTime.MinValue;
            if (aoo != null
                && aoo.amj.alv.agb.덷())
            {
                DateTime candidate = aoo.amj.alv.agb.돛;
                if (candidate > latest)
                {
                    latest = candidate;
                }
            }
            if (aop != null
                && aop.aoc.anc.agb.덷())
            {
                DateTime candidate = aop.aoc.anc.agb.돛;
                if (candidate > latest)
                {
                    latest = candidate;
                }
            }
            return latest;
        }

        /// <summary>
        /// Newest moment seen on the card. It takes the latest change time wr over daily records
        /// whose ado.덷() is true, in both generations, then raises it to 덳() or 뎡() if either is
        /// later. Example: change times up to the 5th, a download on the 6th and usage on the 4th
        /// return the download time.
        /// </summary>
        public DateTime 뎙()
        {
            DateTime latest = DateTime.MinValue;
            if (aoo != null)
            {
                foreach (global::돎.CardActivityDailyRecord record in aoo.amg.als.adr)
                {
                    if (record.ado.덷())
                    {
                        foreach (global::돛.ActivityChangeInfo change in record.adp)
                        {
                            if (change.wr > latest)
                            {
                                latest = change.wr;
                            }
                        }
                    }
                }
            }
            if (aop != null)
            {
                foreach (global::돎.CardActivityDailyRecord record in aop.anz.amz.adr)
                {
                    if (record.ado.덷())
                    {
                        foreach (global::돛.ActivityChangeInfo change in record.adp)
                        {
                            if (change.wr > latest)
                            {
                                latest = change.wr;
                            }
                        }
                    }
                }
            }
            DateTime download = this.덳();
            if (download > latest)
            {
                latest = download;
            }
            DateTime usage = 뎡();
            if (usage > latest)
            {
                latest = usage;
            }
            return latest;
        }

        /// <summary>
        /// The G1 download stamp is returned first whenever it is before 2050, even when the G2
        /// stamp is later. The G2 stamp is used only when G1 is absent or fails that cutoff, and
        /// DateTime.MinValue comes back when neither passes.
        /// </summary>
        public DateTime 덳()
        {
            DateTime result = DateTime.MinValue;
            if (aoo != null)
            {
                if (aoo.amc.alo.돛 < new DateTime(2050, 1, 1))
                {
                    return aoo.amc.alo.돛;
                }
            }
            if (aop != null)
            {
                if (aop.anv.amv.돛 < new DateTime(2050, 1, 1))
                {
                    return aop.anv.amv.돛;
                }
            }
            return result;
        }

        /// <summary>
        /// G2 naming is preferred; the G1 path has no null check and relies on the constructor
        /// having set aoo whenever aop is null.
        /// </summary>
        public override string 돎()
        {
            if (aop != null)
            {
                return aop.돎();
            }
            return aoo.돇();
        }

        /// <summary>
        /// A missing generation contributes DateTime.MinValue, so the other generation's value
        /// wins; when both exist, the larger value is returned.
        /// </summary>
        public override DateTime 돇()
        {
            DateTime first = DateTime.MinValue;
            if (aoo != null)
            {
                first = aoo.뎜();
            }
            DateTime second = DateTime.MinValue;
            if (aop != null)
            {
                second = aop.돇();
            }
            if (first > second)
            {
                return first;
            }
            else
            {
                return second;
            }
        }

        /// <summary>
        /// Mirrors 돇 with DateTime.MaxValue for a missing generation. Example: with only G2
        /// present, first stays at MaxValue and G2's earliest date is returned; that is its 2099
        /// starting value when G2 has no activity records.
        /// </summary>
        public override DateTime 돛()
        {
            DateTime first = DateTime.MaxValue;
            if (aoo != null)
            {
                first = aoo.돖();
            }
            DateTime second = DateTime.MaxValue;
            if (aop != null)
            {
                second = aop.돛();
            }
            if (first < second)
            {
                return first;
            }
            else
            {
                return second;
            }
        }

        /// <summary>
        /// The card-wide status comes only from the G2 certificate links; a card without G2 gets
        /// 돇() without any check.
        /// </summary>
        protected override global::덷.SignatureStatus 덷()
        {
            if (aop != null)
            {
                return aop.덷();
            }
            else
            {
                return global::덷.SignatureStatus.돇();
            }
        }
        #endregion

        #region Advanced methods
        /// <summary>
        /// Sends a unit to the structure of its own generation, passing the base file set. It
        /// throws when that structure is absent or when the generation matches neither value, and 뎛
        /// in TachographCard does not catch these exceptions.
        /// </summary>
        protected override global::덷.SignatureStatus 덷(lornerex.NorvaBex.Tools.Tacho.Tacho_StructureSet unit)
        {
            if (unit.GetGeneration() == global::돎.CardGeneration.덷)
            {
                if (aoo == null)
                {
                    throw new Exception(hb.덵뎓());
                }
                else
                {
                    return aoo.덷(base.뎙(), unit);
                }
            }
            else if (unit.GetGeneration() == global::돎.CardGeneration.돎)
            {
                if (aop == null)
                {
                    throw new Exception(hb.덵덵());
                }
                else
                {
                    return aop.덷(base.뎙(), unit);
                }
            }
            throw new Exception(hb.덵돒());
        }
        #endregion

        #region System.Object overrides
        /// <summary>
        /// When both generations exist, the G2 text replaces the G1 text. The base signature status
        /// follows hb.돇돈(), and the null-conditional call adds nothing when that status is null.
        /// </summary>
        public override string ToString()
        {
            string text = hb.돏();
            if (aoo != null)
            {
                text = aoo.ToString();
            }
            if (aop != null)
            {
                text = aop.ToString();
            }
            return text + hb.돇돈() + base.덳()?.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Reads its record from the stream alone; count is not passed on.
    /// </summary>
    internal class ControlApplicationIdentificationG1 : global::돎.CardFileReader
    {
        #region Structure
        [lornerex.NorvaBex.Tools.bbTreezNode("ControlCardApplicationIdentification", false, " = ", null)]
        public global::돎.ControlCardApplicationIdentification aoq = new global::돎.ControlCardApplicationIdentification();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            this.aoq.덷(stream);
        }
        #endregion
    }

    /// <summary>
    /// count defaults to 0 here and is not passed to the certificate reader.
    /// </summary>
    internal class CardCertificateG1 : global::돎.CardFileReader
    {
        #region Structure
        [lornerex.NorvaBex.Tools.bbTreezNode("CardCertificate", false, " = ", null)]
        public global::돛.뎩 aor = new global::돛.뎩();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count = 0)
        {
            this.aor.돎(stream);
        }
        #endregion
    }

    internal class CaCertificateG1 : global::돎.CardFileReader
    {
        #region Structure
        [lornerex.NorvaBex.Tools.bbTreezNode("MemberStateCertificate", false, " = ", null)]
        public global::돛.돓 aos = new global::돛.돓();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count = 0)
        {
            this.aos.돎(stream);
        }
        #endregion
    }

    /// <summary>
    /// Unlike the identification reader, this passes count through to the record's 덷.
    /// </summary>
    internal class ControllerActivityDataG1 : global::돎.CardFileReader
    {
        #region Structure
        [lornerex.NorvaBex.Tools.bbTreezNode("ControlCardControlActivityData", false, " = ", null)]
        public global::돎.ControlCardControlActivityData aot = new global::돎.ControlCardControlActivityData();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            this.aot.덷(stream, count);
        }
        #endregion
    }

    internal abstract class ControlCardG1 : global::돎.TachographCard
    {
        #region Structure
        public ControlApplicationIdentificationG1 aou = new ControlApplicationIdentificationG1();
        public CardCertificateG1 aov = new CardCertificateG1();
        public CaCertificateG1 aow = new CaCertificateG1();
        public ControllerActivityDataG1 aox = new ControllerActivityDataG1();
        #endregion

        #region constructor
        /// <summary>
        /// File ids are written in decimal here: 1281, 49408, 49416 and 1292 are 0x0501, 0xC100,
        /// 0xC108 and 0x050C. aou is applied first because the count for aox is read from
        /// aou.aoq.adb.
        /// </summary>
        protected ControlCardG1(global::돎.CardFileSet structure) : base(structure)
        {
            structure.TryApply(this.aou, 1281, global::돎.CardGeneration.덷, true, 0, false, false);
            structure.TryApply(this.aov, 49408, global::돎.CardGeneration.덷, true, 0, false, false);
            structure.TryApply(this.aow, 49416, global::돎.CardGeneration.덷, true, 0, false, false);
            structure.TryApply(this.aox, 1292, global::돎.CardGeneration.덷, true, (int)this.aou.aoq.adb, false, false);
        }
        #endregion

        #region Advanced methods
        /// <summary>
        /// Control cards report 돇() without examining their certificates.
        /// </summary>
        protected override global::덷.SignatureStatus 덷()
        {
            return global::덷.SignatureStatus.돇();
        }
        #endregion

        #region System.Object overrides
        public override string ToString()
        {
            return hb.덵돔();
        }
        #endregion
    }

    internal class WorkshopApplicationIdentificationG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.WorkshopCardApplicationIdentification aoy = new global::돎.WorkshopCardApplicationIdentification();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            this.aoy.덷(stream);
        }
        #endregion
    }

    internal class WorkshopCardCertificateG1 : global::돎.CardFileReader
    {
        #region Structure
        [lornerex.NorvaBex.Tools.bbTreezNode("CardCertificate", false, " = ", null)]
        public global::돛.뎩 aoz = new global::돛.뎩();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count = 0)
        {
            this.aoz.돎(stream);
        }
        #endregion
    }

    internal class WorkshopCaCertificateG1 : global::돎.CardFileReader
    {
        #region Stucture
        [lornerex.NorvaBex.Tools.bbTreezNode("MemberStateCertificate", false, " = ", null)]
        public global::돛.돓 apa = new global::돛.돓();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count = 0)
        {
            this.apa.돎(stream);
        }
        #endregion
    }

    internal class WorkshopIdentificationG1 : global::돎.CardFileReader
    {
        #region Stucture
        [lornerex.NorvaBex.Tools.bbTreezNode("CardIdentification", false, " = ", null)]
        public global::돎.CardIdentification apb = new global::돎.CardIdentification();

        [lornerex.NorvaBex.Tools.bbTreezNode("WorkshopCardHolderIdentification", false, " = ", null)]
        public global::돎.WorkshopCardHolderIdentification apc = new global::돎.WorkshopCardHolderIdentification();
        #endregion

        #region Interpretation
        /// <summary>
        /// Both records are read one after the other from the same stream, so their order here must
        /// match the file layout.
        /// </summary>
        public override void ReadData(Stream stream, int count)
        {
            this.apb.덷(stream);
            this.apc.덷(stream);
        }
        #endregion
    }

    internal class WorkshopCardDownloadG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.NoOfCalibrationsSinceDownload apd = new global::돎.NoOfCalibrationsSinceDownload();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            apd.덷(stream);
        }
        #endregion
    }

    internal class WorkshopCalibrationG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.WorkshopCardCalibrationData ape = new global::돎.WorkshopCardCalibrationData();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            ape.덷(stream, count);
        }
        #endregion
    }

    internal class WorkshopSensorInstallationDataG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돛.SensorInstallationData apf = new global::돛.SensorInstallationData();
        #endregion
        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            apf.덷(stream);
        }
        #endregion
    }

    internal class EventsDataG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.CardEventData apg = new global::돎.CardEventData();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            this.apg.덷(stream, count);
        }
        #endregion
    }

    internal class FaultsDataG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.CardFaultData aph = new global::돎.CardFaultData();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            this.aph.덷(stream, count);
        }
        #endregion
    }

    internal class WorkshopDriverActivityG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.CardDriverActivity api = new global::돎.CardDriverActivity();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            this.api.덷(stream, count);
        }
        #endregion
    }

    internal class VehiclesUsedG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.CardVehiclesUsed apj = new global::돎.CardVehiclesUsed();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            this.apj.덷(stream, count);
        }
        #endregion
    }

    internal class PlacesG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.CardPlaceDailyWorkPeriod apk = new global::돎.CardPlaceDailyWorkPeriod();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            this.apk.덷(stream, count);
        }
        #endregion
    }

    internal class WorkshopCurrentUsageG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.CardCurrentUse apl = new global::돎.CardCurrentUse();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            apl.덷(stream);
        }
        #endregion
    }

    internal class ControlActivityDataG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.CardControlActivityDataRecord apm = new global::돎.CardControlActivityDataRecord();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            apm.덷(stream);
        }
        #endregion
    }

    internal class SpecificConditionsG1 : global::돎.CardFileReader
    {
        #region Structure
        public global::덷.SpecificConditionsGen1 apn = new global::덷.SpecificConditionsGen1();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            apn.덷(stream);
        }
        #endregion
    }

    internal abstract class WorkshopCardG1 : global::돎.TachographCard
    {
        #region Structure
        public WorkshopApplicationIdentificationG1 apo = new WorkshopApplicationIdentificationG1();
        public WorkshopCardCertificateG1 app = new WorkshopCardCertificateG1();
        public WorkshopCaCertificateG1 apq = new WorkshopCaCertificateG1();
        public WorkshopIdentificationG1 apr = new WorkshopIdentificationG1();
        public WorkshopCardDownloadG1 aps = new WorkshopCardDownloadG1();
        public WorkshopCalibrationG1 apt = new WorkshopCalibrationG1();
        public WorkshopSensorInstallationDataG1 apu = new WorkshopSensorInstallationDataG1();
        public EventsDataG1 apv = new EventsDataG1();
        public FaultsDataG1 apw = new FaultsDataG1();
        public WorkshopDriverActivityG1 apx = new WorkshopDriverActivityG1();
        public VehiclesUsedG1 apy = new VehiclesUsedG1();
        public PlacesG1 apz = new PlacesG1();
        public WorkshopCurrentUsageG1 aqa = new WorkshopCurrentUsageG1();
        public ControlActivityDataG1 aqb = new ControlActivityDataG1();
        public SpecificConditionsG1 aqc = new SpecificConditionsG1();
        #endregion

        #region constructor
        protected WorkshopCardG1(global::돎.CardFileSet structure) : base(structure)
        {
        }
        #endregion

        #region 돜 overrides
        protected override global::덷.SignatureStatus 덷()
        {
            return global::덷.SignatureStatus.돇();
        }

        /// <summary>
        /// Earliest calibration date after 1995. The search starts from 2099, so an empty list, or
        /// one with only dates of 1995 or earlier, returns that starting value.
        /// </summary>
        public override DateTime 돛()
        {
            DateTime earliest = new DateTime(2099, 1, 1);
            foreach (global::돎.WorkshopCardCalibrationRecord record in apt.ape.afu)
            {
                if ((record.afo.돛 > new DateTime(1995, 1, 1))
                    && (record.afo.돛 < earliest))
                {
                    earliest = record.afo.돛;
                }
            }
            return earliest;
        }

        /// <summary>
        /// Latest calibration date before 2050, starting from DateTime.MinValue; a record stamped
        /// 2050 or later is skipped and cannot become the result.
        /// </summary>
        public override DateTime 돇()
        {
            DateTime latest = DateTime.MinValue;
            foreach (global::돎.WorkshopCardCalibrationRecord record in apt.ape.afu)
            {
                if ((record.afo.돛 < new DateTime(2050, 1, 1))
                    && (record.afo.돛 > latest))
                {
                    latest = record.afo.돛;
                }
            }
            return latest;
        }
        #endregion

        #region System.Object overrides
        public override string ToString()
        {
            return hb.덵돢();
        }
        #endregion
    }

    /// <summary>
    /// Filled by TachographCard's constructor from file id 2.
    /// </summary>
    internal class IccFile : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.CardIccIdentification aqd = new global::돎.CardIccIdentification();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            aqd.덷(stream);
        }
        #endregion
    }

    /// <summary>
    /// Filled by TachographCard's constructor from file id 5.
    /// </summary>
    internal class IcFile : global::돎.CardFileReader
    {
        #region Structure
        public global::돎.CardChipIdentification aqe = new global::돎.CardChipIdentification();
        #endregion

        #region Interpretation
        public override void ReadData(Stream stream, int count)
        {
            aqe.덷(stream);
        }
        #endregion
    }
}
