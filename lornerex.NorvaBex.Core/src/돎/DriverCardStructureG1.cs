/*
 * Reads a first generation driver card: each small reader class wraps one record object and fills
 * it from the stream in ReadData, and DriverCardStructureG1 holds one reader per card file and
 * registers them all with the CardFileSet in its constructor. The counts handed to the repeating
 * files come from the application identification record ama.alj, as it stands when each
 * registration call runs. Once read, the structure checks a file's signature against the CA and
 * card certificates, builds a download file name from the holder and card identification, and
 * reports the earliest and latest dates found in the activity records and the download record.
 */
using System;
using System.IO;
using d;
using lornerex.NorvaBex.Tools.Tacho;

namespace 돇
{
    /// <summary>EF_Application_Identification of a first generation driver card.</summary>
    internal class DriverApplicationIdentificationG1 : global::돎.CardFileReader
    {
        /// <summary>
        /// Filled by ReadData; its fields supply the record counts that DriverCardStructureG1
        /// passes when it registers the events, faults, activity, vehicles and places files.
        /// </summary>
        public global::돎.DriverCardApplicationIdentification alj = new global::돎.DriverCardApplicationIdentification();

        /// <summary>
        /// The count argument is not used here; alj.덷 decides on its own how much of the stream to
        /// read.
        /// </summary>
        public override void ReadData(Stream stream, int count = 0)
        {
            alj.덷(stream);
        }
    }

    /// <summary>EF_Identification of a first generation driver card.</summary>
    internal class DriverIdentificationG1 : global::돎.CardFileReader
    {
        public global::돎.CardIdentification alm = new global::돎.CardIdentification();

        public global::돎.DriverCardHolderIdentification aln = new global::돎.DriverCardHolderIdentification();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Both records are read one after the other from the same stream, so swapping these
            // two calls would hand each record the other's bytes.
            alm.덷(stream);
            aln.덷(stream);
        }
    }

    /// <summary>EF_Card_Download of a first generation driver card.</summary>
    internal class DriverCardDownloadG1 : global::돎.CardFileReader
    {
        public global::돛.뎬 alo = new global::돛.뎬();

        public override void ReadData(Stream stream, int count = 0)
        {
            alo.덷(stream, 4);
        }
    }

    /// <summary>EF_Driving_Licence_Info of a first generation driver card.</summary>
    internal class DrivingLicenceInfoG1 : global::돎.CardFileReader
    {
        public global::뎡.CardDrivingLicenceInformation alp = new global::뎡.CardDrivingLicenceInformation();

        public override void ReadData(Stream stream, int count = 0)
        {
            alp.덷(stream);
        }
    }

    /// <summary>EF_Driver_Activity_Data of a first generation driver card.</summary>
    internal class DriverActivityG1 : global::돎.CardFileReader
    {
        public global::돎.CardDriverActivity als = new global::돎.CardDriverActivity();

        public override void ReadData(Stream stream, int count = 0)
        {
            // Unlike the other readers, this one passes the count it receives on to the record, so
            // the activity record gets the size given at registration.
            als.덷(stream, count);
        }
    }

    /// <summary>EF_Current_Usage of a first generation driver card.</summary>
    internal class CurrentUsageG1 : global::돎.CardFileReader
    {
        public global::돎.CardCurrentUse alv = new global::돎.CardCurrentUse();

        public override void ReadData(Stream stream, int count = 0)
        {
            alv.덷(stream);
        }
    }
}

namespace 돎
{
    /// <summary>
    /// First generation driver card structure: its files are registered with the card file set in
    /// the order of the card, the counts taken from the application identification.
    /// </summary>
    internal class DriverCardStructureG1
    {
        public global::돇.DriverApplicationIdentificationG1 ama = new global::돇.DriverApplicationIdentificationG1();
        public global::돇.CardCertificateG1 alz = new global::돇.CardCertificateG1();
        public global::돇.CaCertificateG1 aly = new global::돇.CaCertificateG1();
        public global::돇.DriverIdentificationG1 amb = new global::돇.DriverIdentificationG1();
        public global::돇.DriverCardDownloadG1 amc = new global::돇.DriverCardDownloadG1();
        public global::돇.DrivingLicenceInfoG1 amd = new global::돇.DrivingLicenceInfoG1();
        public global::돇.EventsDataG1 ame = new global::돇.EventsDataG1();
        public global::돇.FaultsDataG1 amf = new global::돇.FaultsDataG1();
        public global::돇.DriverActivityG1 amg = new global::돇.DriverActivityG1();
        public global::돇.VehiclesUsedG1 amh = new global::돇.VehiclesUsedG1();
        public global::돇.PlacesG1 ami = new global::돇.PlacesG1();
        public global::돇.CurrentUsageG1 amj = new global::돇.CurrentUsageG1();
        public global::돇.ControlActivityDataG1 amk = new global::돇.ControlActivityDataG1();
        public global::돇.SpecificConditionsG1 aml = new global::돇.SpecificConditionsG1();

        /// <summary>
        /// Registers each reader under its first generation file identifier, in card order. The
        /// count arguments are plain values read from ama.alj at the moment each call is made, so
        /// they are whatever that record holds then.
        /// </summary>
        internal DriverCardStructureG1(CardFileSet structure)
        {
            structure.TryApply(ama, bbTacho_File.Gen1_Driver_EF_Application_Identification, CardGeneration.덷, true, 0, false, false);
            structure.TryApply(alz, bbTacho_File.Gen1_Driver_EF_Card_Certificate, CardGeneration.덷, true, 0, false, false);
            structure.TryApply(aly, bbTacho_File.Gen1_Driver_EF_CA_Certificate, CardGeneration.덷, true, 0, false, false);
            structure.TryApply(amb, bbTacho_File.Gen1_Driver_EF_Identification, CardGeneration.덷, true, 0, false, false);
            structure.TryApply(amc, bbTacho_File.Gen1_Driver_EF_Card_Download, CardGeneration.덷, false, 0, false, false);
            structure.TryApply(amd, bbTacho_File.Gen1_Driver_EF_Driving_Licence_Info, CardGeneration.덷, false, 0, false, false);
            // The five repeating files take their counts from ama.alj; every other file is
            // registered with a count of 0.
            structure.TryApply(ame, bbTacho_File.Gen1_Driver_EF_Events_Data, CardGeneration.덷, true, ama.alj.acn, false, false);
            structure.TryApply(amf, bbTacho_File.Gen1_Driver_EF_Faults_Data, CardGeneration.덷, true, ama.alj.돎, false, false);
            structure.TryApply(amg, bbTacho_File.Gen1_Driver_EF_Driver_Activity_Data, CardGeneration.덷, true, ama.alj.aco, false, false);
            structure.TryApply(amh, bbTacho_File.Gen1_Driver_EF_Vehicles_Used, CardGeneration.덷, true, ama.alj.acp, false, false);
            structure.TryApply(ami, bbTacho_File.Gen1_Driver_EF_Places, CardGeneration.덷, true, ama.alj.돛, false, false);
            structure.TryApply(amj, bbTacho_File.Gen1_Driver_EF_Current_Usage, CardGeneration.덷, false, 0, false, false);
            structure.TryApply(amk, bbTacho_File.Gen1_Driver_EF_Control_Activity_Data, CardGeneration.덷, true, 0, false, false);
            structure.TryApply(aml, bbTacho_File.Gen1_Driver_EF_Specific_Conditions, CardGeneration.덷, true, 0, false, false);
        }

        /// <summary>
        /// Checks the signature of one first generation file: the member state certificate is
        /// recovered with the root key, the card certificate with it, and the file signature with
        /// the card key.
        /// </summary>
        public global::덷.SignatureStatus 덷(CardFileSet structure, Tacho_StructureSet unit)
        {
            try
            {
                // A missing signature is checked before missing data, so a unit that lacks both
                // reports the 뎜 status.
                if (unit.GetSignature() == null || unit.GetSignature().Length == 0)
                {
                    return global::덷.SignatureStatus.뎜();
                }
                if (unit.GetBinary() == null || unit.GetBinary().Length == 0)
                {
                    return global::덷.SignatureStatus.돖();
                }
                // Any exception thrown by Read or Verify becomes a status carrying its message;
                // reaching the 뎡 return means neither call threw.
                var signature = new global::덷.DataSignature();
                signature.Read(unit.GetSignature());
                signature.Verify(aly.aos, alz.aor, unit.GetBinary());
                return global::덷.SignatureStatus.뎡();
            }
            catch (Exception ex)
            {
                return new global::덷.SignatureStatus(ex.Message);
            }
        }

        /// <summary>The download file name, as for the second generation card.</summary>
        public string 돇()
        {
            string name;
            // The name begins with the first character of the holder field unless that field
            // equals hb.돏(), in which case hb.데() is used instead.
            if (amb.aln.abx.돎.us != hb.돏())
            {
                name = Convert.ToString(amb.aln.abx.돎.us[0]);
            }
            else
            {
                name = hb.데();
            }
            // Three parts are joined with the hb.돇뎩() separator, then the whole name is
            // canonicalized.
            name = name + hb.돇뎩() + amb.aln.abx.vm.us;
            name = name + hb.돇뎩() + amb.alm.abq.ul;
            name = lornerex.App.String_Extensions.Canonicalize_FileName(name);
            // The name is placed inside the format string, and the current local year, month, day,
            // hour and minute fill its placeholders 0 to 4.
            return string.Format(hb.돇돍() + name + hb.돇돓(),
                DateTime.Now.Year,
                DateTime.Now.Month,
                DateTime.Now.Day,
                DateTime.Now.Hour,
                DateTime.Now.Minute);
        }

        /// <summary>The earliest activity record date; 2099-01-01 without records.</summary>
        public DateTime 돖()
        {
            // Without any activity records the loop never runs and 2099-01-01 is returned, so
            // callers comparing it with other dates see it as later than any real record.
            DateTime earliest = new DateTime(2099, 1, 1);
            foreach (CardActivityDailyRecord record in amg.als.adr)
            {
                if (record.ado.돛 < earliest)
                {
                    earliest = record.ado.돛;
                }
            }
            return earliest;
        }

        /// <summary>The latest activity date, or the download date before 2050 if that is later.</summary>
        public DateTime 뎜()
        {
            // Without activity records, and with a download date that is not used,
            // DateTime.MinValue is returned.
            DateTime latest = DateTime.MinValue;
            foreach (CardActivityDailyRecord record in amg.als.adr)
            {
                if (record.ado.돛 > latest)
                {
                    latest = record.ado.돛;
                }
            }
            // The download date only counts when it is before 2050 and later than every activity
            // date; for example, activity up to 2 March with a download on 5 March gives 5 March,
            // while a download on 1 March leaves 2 March.
            if (amc.alo.돛 < new DateTime(2050, 1, 1)
                && amc.alo.돛 > latest)
            {
                latest = amc.alo.돛;
            }
            return latest;
        }

        public override string ToString()
        {
            // The text is the hb.돇뎑() prefix followed by the holder field's own text.
            return hb.돇뎑() + amb.aln.abx.ToString();
        }
    }
}
