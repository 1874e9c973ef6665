/*
 * Parses a vehicle-unit download into blocks for each generation, then derives activity dates, a
 * file name, the vehicle identity and signature checks from them. Load first lets DetectSeries and
 * SkipEnvironmentControl handle an optional leading header. It then walks the stream by peeking a
 * tag, letting the matching block object read its own bytes, and peeking again until PeekTag
 * yields 0. The G1, G2 and G2_2 fields coexist, and most consumers choose among them in a fixed
 * order. VerifySignatures works on what Load parsed, so it must run afterwards, and it records its
 * outcome in VerificationResult and Notes.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Interface;
using VuReader = 덷.RecordStreamHelper;

namespace 돎;


/// <summary>
/// Contenuto di un file scaricato dalla VU
/// </summary>
internal partial class VuDownloadFile
{
    /// <summary>
    /// There is one field per block kind and generation. Load assigns a fresh object each time the
    /// matching tag appears, so a repeated tag keeps only the last block read. A field stays null
    /// when its tag never occurs, and that is how ToString, GetVehicle and VerifySignatures tell
    /// the generations apart.
    /// </summary>
    [lornerex.NorvaBex.Tools.bbTreezNode("VuDownloadInterfaceVersion")]
    public global::뎡.뎉 DownloadInterfaceVersion;
    [lornerex.NorvaBex.Tools.bbTreezNode("VuOverview", true, " : ", "SignatureValue")]
    public global::뎡.돜 Overview;
    [lornerex.NorvaBex.Tools.bbTreezNode("VuOverview_G2", true, " : ", "SignatureValue")]
    public global::뎡.돘 OverviewG2;
    [lornerex.NorvaBex.Tools.bbTreezNode("VuOverview_G2_2", true, " : ", "SignatureValue")]
    public global::뎡.돕 OverviewG2_2;

    /// <summary>
    /// Activity blocks differ from the single-valued fields: each occurrence of the tag is
    /// appended, so these lists hold one entry per activity block in stream order.
    /// </summary>
    [lornerex.NorvaBex.Tools.bbTreezNode("VuActivities")]
    public List<global::뎡.돍> Activities = new();
    [lornerex.NorvaBex.Tools.bbTreezNode("VuActivities_G2")]
    public List<global::뎡.뎷> ActivitiesG2 = new();
    [lornerex.NorvaBex.Tools.bbTreezNode("VuActivities_G2_2")]
    public List<global::뎡.돊> ActivitiesG2_2 = new();

    /// <summary>
    /// VerifySignatures adds a note here when no overview exists or when the final result does not
    /// pass its 돛() check.
    /// </summary>
    public List<VuFileNote> Notes = new();
    /// <summary>
    /// Starts as SignatureStatus.돇(). VerifySignatures then either passes each block result to its
    /// 덷 or replaces it outright.
    /// </summary>
    public global::덷.SignatureStatus VerificationResult = global::덷.SignatureStatus.돇();

    [lornerex.NorvaBex.Tools.bbTreezNode("VuEventsAndFaults", true, " : ", "SignatureValue")]
    public global::뎡.뎢 EventsAndFaults;
    [lornerex.NorvaBex.Tools.bbTreezNode("VuEventsAndFaults_G2", true, " : ", "SignatureValue")]
    public global::뎡.뎬 EventsAndFaultsG2;
    [lornerex.NorvaBex.Tools.bbTreezNode("VuEventsAndFaults_G2_2", true, " : ", "SignatureValue")]
    public global::뎡.뎖 EventsAndFaultsG2_2;
    /// <summary>
    /// Dati di dettaglio della velocità del veicolo
    /// </summary>
    [lornerex.NorvaBex.Tools.bbTreezNode("VuDetailedSpeed", true, " : ", "SignatureValue")]
    public global::뎡.덯 DetailedSpeed;
    [lornerex.NorvaBex.Tools.bbTreezNode("VuDetailedSpeed_G2", true, " : ", "SignatureValue")]
    public global::뎡.덴 DetailedSpeedG2;
    [lornerex.NorvaBex.Tools.bbTreezNode("VuTechnicalData", true, " : ", "SignatureValue")]
    public global::뎡.뎅 TechnicalData;
    [lornerex.NorvaBex.Tools.bbTreezNode("VuTechnicalData_G2", true, " : ", "SignatureValue")]
    public global::뎡.뎑 TechnicalDataG2;
    [lornerex.NorvaBex.Tools.bbTreezNode("VuTechnicalData_G2_2", true, " : ", "SignatureValue")]
    public global::뎡.VuTechnicalDataG2_2 TechnicalDataG2_2;

    /// <summary>
    /// Byte originali del contenuto letto dallo stream
    /// </summary>
    public byte[] RawContent { get; private set; }

    /// <summary>
    /// Uses the first overview present, in G1, G2, G2_2 order, and shows the same VIN and
    /// registration-number fields that GetVehicle reads, followed by the verification result.
    /// </summary>
    public override string ToString()
    {
        if (Overview != null) { return (string)OverviewTitle + Overview.agq.tw + " - " + Overview.agr.uc.ua + ": " + VerificationResult; }
        if (OverviewG2 != null) { return (string)OverviewTitle + OverviewG2.aha.돛().tw + " - " + OverviewG2.ahb.돛().ua + ": " + VerificationResult; }
        if (OverviewG2_2 != null) { return (string)OverviewTitle + OverviewG2_2.ahk.돛().tw + " - " + OverviewG2_2.ahl.돛().uc.ua + ": " + VerificationResult; }

        return (string)OverviewTitle + ": Neither Overview nor G2 Overview available";
    }

    /// <summary>
    /// Assigned only when Load meets tag 0x7611 or 0x76FF. The object is created before Read runs,
    /// so it still holds a partly filled block if Read throws.
    /// </summary>
    public VuDownloadBlock DownloadBlock { get; private set; }

    /// <summary>
    /// Returns 0 at end of stream, which Load uses as its stop signal. For the alternate series,
    /// four bytes are skipped before the position is saved, so that skip stays consumed; only the
    /// tag read itself is rewound.
    /// </summary>
    static ushort PeekTag(Stream stream, string series)
    {
        if (stream.Position >= stream.Length) { return 0; }

        if (series == d.hb.돇뎦()) { stream.Position += 4; } // saltiamo queste 4 intestazioni

        //Memorizzo la posizione del puntatore
        long position = stream.Position;

        //prelevo il tipo di campo
        ushort retVal = VuReader.돛(stream);

        //Ripristino la posizione del puntatore
        stream.Position = position;
        return retVal;
    }


    /// <summary>
    /// Inspects the first four byte values without consuming them. Only the exact sequence 0, 0, 0,
    /// 242 selects the alternate series; anything else keeps the default. The position is restored
    /// either way.
    /// </summary>
    static string DetectSeries(Stream stream)
    {
        string retVal = d.hb.돇돩();
        long position = stream.Position;
        byte first; byte second; byte third; byte fourth;

        first = VuReader.돎(stream);
        second = VuReader.돎(stream);
        third = VuReader.돎(stream);
        fourth = VuReader.돎(stream);

        if (first == 0 && second == 0 && third == 0 && fourth == 242)
        {
            retVal = d.hb.돇뎦();
        }

        stream.Position = position; return retVal;
    }

    /// <summary>
    /// Expects the stream to sit at the start of the header. The first ushort is discarded and the
    /// second gives how far to jump. For example, a length of 40 moves the position 40 bytes beyond
    /// the point reached after reading both values.
    /// </summary>
    private static void SkipEnvironmentControl(Stream stream)
    {
        //EnvironmentControl

        _ = VuReader.돛(stream);
        ushort length = VuReader.돛(stream);
        stream.Position = stream.Position + length;
    }


    /// <summary>
    /// Ritorna vero se il file passato è un file Tachigrafico Grosso (o Overview)
    /// </summary>
    /// <param name="stream"></param>
    public static bool IsVehicleUnitFile(Stream stream)
    {
        // Saved so the finally block rewinds the stream whether the check succeeds, fails or
        // throws, leaving the stream at its starting offset for the caller.
        long position = stream.Position;

        // An exception from reading a short or malformed stream turns into false instead of
        // propagating.
        try
        {
            //leggo la prima sequenza che mi distingue tra g1 e g2
            string series = DetectSeries(stream);

            if (series == d.hb.돇뎦()) { SkipEnvironmentControl(stream); }

            ushort tag = PeekTag(stream, series);

            // Only the first tag decides the answer; nothing after it is read. Any value outside
            // this list, including 0 on an empty stream, gives false.
            if (tag == 0x7600) { return true; }
            if (tag == 0x7601) { return true; }
            if (tag == 0x7602) { return true; }
            if (tag == 0x7603) { return true; }
            if (tag == 0x7604) { return true; }
            if (tag == 0x7605) { return true; }
            if (tag == 0x7621) { return true; }
            if (tag == 0x7622) { return true; }
            if (tag == 0x7623) { return true; }
            if (tag == 0x7624) { return true; }
            if (tag == 0x7625) { return true; }
            if (tag == 0x7631) { return true; }
            return false;
        }
        catch { return false; }
        finally { stream.Position = position; }
    }


    public static bbVersionText DownloadDateText = new("Date_Of_Download", "Downloading Date", "");
    public static bbVersionText DownloadablePeriodBeginText = new("DownloadablePeriodBegin", "Oldest Downloadable Time", "As much as the Vu Overview");

    /// <summary>
    /// NotVuFileText prefixes Load's unknown-tag exception. FileHashCodeLabel marks files without
    /// an overview in VerifySignatures. ContentMismatchText prefixes the note for a failing
    /// verification. OverviewTitle starts every ToString result.
    /// </summary>
    public static bbLoc NotVuFileText = new("TachoFile_Not_Vu", "RCA: Input file is not a Vehicle Unit download.");

    public static bbLoc FileHashCodeLabel = new("File_Hash_Code", "File hash code:");
    public static bbLoc ContentMismatchText = new("Vu_Content_Mismatch", "RCA: Vu Content Mismatch - ");
    public static bbLoc OverviewTitle = new("RCA--Vu_Overview", "RCA - VU Overview");

    /// <summary>
    /// Legge dallo stream il contenuto di un file di download della VU
    /// </summary>
    /// <param name="stream">Stream con file di download della VU</param>
    /// <exception cref="Exception"></exception>
    public void Load(Stream stream)
    {
        // start marks where RawContent begins. end stays -1 unless a download block is found; in
        // that case it records where that block starts, so the block's bytes are left out of
        // RawContent.
        long start = stream.Position;
        long end = -1;

        //leggo la prima sequenza che mi distingue tra g1 e g2
        string series = DetectSeries(stream);

        // The alternate series carries a header before the first tag, and it must be jumped over
        // before PeekTag can land on a tag.
        if (series == d.hb.돇뎦()) { SkipEnvironmentControl(stream); }

        ushort tag = PeekTag(stream, series);
        // Each case hands the stream to a block that reads its own bytes, and the next PeekTag
        // expects the stream to be left exactly at the following tag. An unknown tag throws with
        // the tag and position. A peeked value of 0, whether from end of stream or from the data,
        // ends the loop.
        while (tag != 0)
        {
            switch (tag)
            {
                case 0x7600:
                    DownloadInterfaceVersion = new();
                    DownloadInterfaceVersion.돇(stream);
                    break;

                case 0x7601:
                    Overview = new();
                    Overview.돇(stream);
                    break;

                case 0x7621:
                    OverviewG2 = new();
                    OverviewG2.돇(stream);
                    break;

                case 0x7631:
                    OverviewG2_2 = new();
                    OverviewG2_2.돇(stream);
                    break;

                case 0x7602:
                    global::뎡.돍 activity = new();
                    activity.돇(stream);
                    Activities.Add(activity);
                    break;

                case 0x7622:
                    global::뎡.뎷 activityG2 = new();
                    activityG2.돇(stream);
                    ActivitiesG2.Add(activityG2);
                    break;

                case 0x7632:
                    global::뎡.돊 activityG2_2 = new();
                    activityG2_2.돇(stream);
                    ActivitiesG2_2.Add(activityG2_2);
                    break;

                case 0x7603:
                    EventsAndFaults = new();
                    EventsAndFaults.돇(stream);
                    break;

                case 0x7623:
                    EventsAndFaultsG2 = new();
                    EventsAndFaultsG2.돇(stream);
                    break;

                case 0x7633:
                    EventsAndFaultsG2_2 = new();
                    EventsAndFaultsG2_2.돇(stream);
                    break;

                case 0x7604:
                    DetailedSpeed = new();
                    DetailedSpeed.돇(stream);
                    break;

                case 0x7624:
                    DetailedSpeedG2 = new();
                    DetailedSpeedG2.돇(stream);
                    break;

                case 0x7605:
                    TechnicalData = new();
                    TechnicalData.돇(stream);
                    break;

                case 0x7625:
                    TechnicalDataG2 = new();
                    TechnicalDataG2.돇(stream);
                    break;

                case 0x7635:
                    TechnicalDataG2_2 = new();
                    TechnicalDataG2_2.돇(stream);
                    break;

                // end is taken before the block is read, so RawContent stops just before the
                // block. Any failure while reading the block is discarded. Moving to the stream
                // end makes the next PeekTag return 0, which ends the loop.
                case 0x7611:
                case 0x76FF:
                    end = stream.Position;

                    try
                    {
                        DownloadBlock = new();
                        DownloadBlock.Read(stream);
                    }
                    catch { }

                    stream.Position = stream.Length;
                    break;

                // Ends parsing by moving to the stream end without reading anything more. end
                // stays unset, so RawContent runs to the stream length.
                case 0x7612:
                    stream.Position = stream.Length;
                    break;

                default:
                    throw new Exception((string)NotVuFileText + " (" + tag.ToString(d.hb.돎뎊()) + ") stream position: " + stream.Position.ToString() + d.hb.돇뎼());
            }
            tag = PeekTag(stream, series);
        }

        // Runs once, after every block has been read and before the raw bytes are copied.
        this.돛();

        // For example, start 0 and a download block at offset 5000 in a 5200-byte stream give a
        // 5000-byte RawContent. Without such a block, end becomes the stream length.
        if (end <= 0) { end = stream.Length; }
        long length = end - start;

        RawContent = new byte[length];

        // Rewinds to where Load began so the copy covers the same range the loop parsed.
        stream.Position = start;
        stream.Read(RawContent, 0, RawContent.Length);
    }

    /// <summary>
    /// Scans all three activity lists and keeps the smallest date whose 덷() check passes. With no
    /// accepted date, the 2099-01-01 starting value is returned unchanged rather than an error.
    /// </summary>
    public DateTime GetEarliestActivityDate()
    {
        DateTime retVal = new(2099, 1, 1);
        foreach (global::뎡.돍 item in Activities)
        {
            if (item.덷.덷() && item.덷.돛 < retVal) { retVal = item.덷.돛; }
        }

        foreach (global::뎡.뎷 item in ActivitiesG2)
        {
            if (item.덷.돛().덷() && item.덷.돛().돛 < retVal) { retVal = item.덷.돛().돛; }
        }

        foreach (global::뎡.돊 item in ActivitiesG2_2)
        {
            if (item.덷.돛().덷() && item.덷.돛().돛 < retVal) { retVal = item.덷.돛().돛; }
        }

        return retVal;
    }

    /// <summary>
    /// Mirrors GetEarliestActivityDate by keeping the largest accepted date. It returns 2000-01-01
    /// when no date passes, for example when all three lists are empty.
    /// </summary>
    public DateTime GetLatestActivityDate()
    {
        DateTime retVal = new(2000, 1, 1);

        foreach (global::뎡.돍 item in Activities)
        {
            if (item.덷.덷() && item.덷.돛 > retVal) { retVal = item.덷.돛; }
        }

        foreach (global::뎡.뎷 item in ActivitiesG2)
        {
            if (item.덷.돛().덷() && item.덷.돛().돛 > retVal) { retVal = item.덷.돛().돛; }
        }

        foreach (global::뎡.돊 item in ActivitiesG2_2)
        {
            if (item.덷.돛().덷() && item.덷.돛().돛 > retVal) { retVal = item.덷.돛().돛; }
        }

        return retVal;
    }

    /// <summary>
    /// Starts from the latest activity date and overrides it with an overview's date when that date
    /// passes its check. The checks run G1, G2, G2_2 in turn, so the last valid one wins; with
    /// valid G1 and G2_2 overviews the G2_2 date is returned.
    /// </summary>
    public DateTime GetDownloadDate()
    {
        DateTime retVal = this.GetPeriodEnd();

        if (Overview != null && Overview.ags.덷()) { retVal = Overview.ags.돛; }
        if (OverviewG2 != null && OverviewG2.ahc.돛().덷()) { retVal = OverviewG2.ahc.돛().돛; }
        if (OverviewG2_2 != null && OverviewG2_2.ahm.돛().덷()) { retVal = OverviewG2_2.ahm.돛().돛; }

        return retVal;
    }

    /// <summary>
    /// Returns the earliest activity date
    /// </summary>
    /// <returns></returns>
    public DateTime GetPeriodBegin() { return GetEarliestActivityDate(); }

    public DateTime GetPeriodEnd() { return GetLatestActivityDate(); }

    /// <summary>
    /// Ritorna un filename standard in base all'overview grosso
    /// </summary>
    /// <returns></returns>
    public string BuildFileName()
    {
        // For each overview present, the name adds its registration number and then its VIN, each
        // preceded by _as_of_. With only a G1 overview that gives the prefix, date, registration
        // number and VIN. Canonicalization runs before .tgm is appended, so the extension is not
        // passed through it.
        DateTime downloadDate = this.GetDownloadDate();

        string retVal = "Grosso_of " + downloadDate.ToString(d.hb.돇뎤());

        if (Overview != null)
        {
            retVal += "_as_of_" + Overview.agr.uc.ua;
            retVal += "_as_of_" + Overview.agq.tw;
        }
        if (OverviewG2 != null)
        {
            retVal += "_as_of_" + OverviewG2.ahb.돛().ua;
            retVal += "_as_of_" + OverviewG2.aha.돛().tw;
        }
        if (OverviewG2_2 != null)
        {
            retVal += "_as_of_" + OverviewG2_2.ahl.돛().uc.ua;
            retVal += "_as_of_" + OverviewG2_2.ahk.돛().tw;
        }

        retVal = String_Extensions.Canonicalize_FileName(retVal);

        retVal += ".tgm";

        return retVal;
    }

    /// <summary>
    /// Unlike GetDownloadDate, this takes the first overview present (G1, then G2, then G2_2). The
    /// G2 branch sets no registration nation, so that value stays as Vehicle initializes it.
    /// </summary>
    public Vehicle GetVehicle()
    {
        Vehicle retVal = new();

        if (Overview != null)
        {
            retVal.Identification.VehicleIdentificationNumber = Overview.agq.tw;
            retVal.Identification.VehicleRegistrationNation = (Nation)Overview.agr.ub.tx;
            retVal.Identification.VehicleRegistrationNumber = Overview.agr.uc.ua;
        }
        else if (OverviewG2 != null)
        {
            retVal.Identification.VehicleIdentificationNumber = OverviewG2.aha.돛().tw;
            retVal.Identification.VehicleRegistrationNumber = OverviewG2.ahb.돛().ua;
        }
        else if (OverviewG2_2 != null)
        {
            retVal.Identification.VehicleIdentificationNumber = OverviewG2_2.ahk.돛().tw;
            retVal.Identification.VehicleRegistrationNation = (Nation)OverviewG2_2.ahl.돛().ub.tx;
            retVal.Identification.VehicleRegistrationNumber = OverviewG2_2.ahl.돛().uc.ua;
        }

        // Throws when no overview supplied a VIN, which includes the case where none of the three
        // overviews was loaded.
        if (string.IsNullOrEmpty(retVal.Identification.VehicleIdentificationNumber)) { throw new Exception(d.hb.돇도()); }

        return retVal;
    }

    /// <summary>
    /// Each generation that has an overview is checked in turn. A file with both G1 and G2
    /// overviews passes the results of both paths into the same VerificationResult.
    /// </summary>
    public void VerifySignatures()
    {
        try
        {
            #region Overview

            //##Leggo le firme della Vu
            if (Overview == null && OverviewG2 == null && OverviewG2_2 == null) { VerificationResult = new((string)FileHashCodeLabel); Notes.Add(new(VuFileNoteKind.돎, (string)FileHashCodeLabel)); return; }


            // Every G1 block, including the overview itself, is checked with the G1 overview
            // passed as the reference.
            if (Overview != null)
            {
                VerificationResult.덷(Overview.덷(Overview));

                if (EventsAndFaults != null)
                {
                    VerificationResult.덷(EventsAndFaults.덷(Overview));
                }
                if (DetailedSpeed != null)
                {
                    VerificationResult.덷(DetailedSpeed.덷(Overview));
                }
                if (TechnicalData != null)
                {
                    VerificationResult.덷(TechnicalData.덷(Overview));
                }
                foreach (global::뎡.돍 item in Activities) { VerificationResult.덷(item.덷(Overview)); }
            }

            // The G2 path builds a chain before any block is checked. The VU and member-state
            // certificates come from the overview and are each processed with 돎(). from_EC.ls must
            // match from_Rotation.lv, or an exception ends verification.
            if (OverviewG2 != null)
            {
                // A missing certificate throws, and the catch below turns that into the
                // verification result.
                global::뎡.VuCertificateGen2 from_EC = OverviewG2.agz.돛();
                global::뎡.MemberStateCertificateGen2 from_Rotation = OverviewG2.agy.돛();

                if (from_EC == null) { throw new Exception(d.hb.돇뎪()); }
                if (from_Rotation == null) { throw new Exception(d.hb.돇덺()); }

                from_EC.돎();
                from_Rotation.돎();

                if (from_EC.ls.덷() != from_Rotation.lv.덷()) { throw new Exception(d.hb.돇뎂()); }

                byte[] c1 = from_EC.덷();
                byte[] c2 = from_EC.돖;

                // Hands the VU certificate's bytes to the member-state certificate. The next link
                // repeats this one level up, with the root loaded from Data_Gen2.
                from_Rotation.덷(c1, c2);

                //#Nella lettura del file scaricato dalla Vu potrei non conoscere eventuali nuovi certificati broker
                //#Quindi lo verifico con la Root EC
                global::돛.뎪 dtRootEC = new();
                dtRootEC.덷(lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data_Gen2);//#di default con la EC su file
                dtRootEC.돎();// step 1
                // The member-state certificate's ls must match the root's lv, or verification
                // stops with an exception.
                if (from_Rotation.ls.덷() != dtRootEC.lv.덷()) { throw new Exception(d.hb.돇돨()); }

                c1 = from_Rotation.덷();
                c2 = from_Rotation.돖;

                dtRootEC.덷(c1, c2); // step 0

                // Only after both links succeed are the overview and its blocks checked, each
                // against the VU certificate.
                VerificationResult.덷(OverviewG2.덷(from_EC));

                if (this.EventsAndFaultsG2 != null)
                {
                    VerificationResult.덷(EventsAndFaultsG2.덷(from_EC));
                }

                if (this.DetailedSpeedG2 != null)
                {
                    VerificationResult.덷(DetailedSpeedG2.덷(from_EC));
                }

                if (this.TechnicalDataG2 != null)
                {
                    VerificationResult.덷(TechnicalDataG2.덷(from_EC));
                }


                foreach (global::뎡.뎷 item in ActivitiesG2) { VerificationResult.덷(item.덷(from_EC)); }
            }


            if (OverviewG2_2 != null)
            {
                // Repeats the G2 chain using the certificates of the G2_2 overview.
                global::뎡.VuCertificateGen2 from_EC = OverviewG2_2.ahj.돛();
                global::뎡.MemberStateCertificateGen2 from_Rotation = OverviewG2_2.ahi.돛();

                if (from_EC == null) { throw new Exception(d.hb.돇뎪()); }
                if (from_Rotation == null) { throw new Exception(d.hb.돇덺()); }

                from_EC.돎();
                from_Rotation.돎();

                if (from_EC.ls.덷() != from_Rotation.lv.덷()) { throw new Exception(d.hb.돇뎂()); }

                byte[] c1 = from_EC.덷();
                byte[] c2 = from_EC.돖;

                from_Rotation.덷(c1, c2);

                //#Nella lettura del file scaricato dalla Vu potrei non conoscere eventuali nuovi certificati broker
                //#Quindi lo verifico con la Root EC
                global::돛.뎪 dtRootEC = new();
                dtRootEC.덷(lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data_Gen2);//#di default con la EC su file
                dtRootEC.돎();// step 1
                if (from_Rotation.ls.덷() != dtRootEC.lv.덷()) { throw new Exception(d.hb.돇돨()); }

                c1 = from_Rotation.덷();
                c2 = from_Rotation.돖;

                dtRootEC.덷(c1, c2); // step 0

                VerificationResult.덷(OverviewG2_2.덷(from_EC));

                if (this.EventsAndFaultsG2_2 != null)
                {
                    VerificationResult.덷(EventsAndFaultsG2_2.덷(from_EC));
                }

                if (this.DetailedSpeedG2 != null)
                {
                    VerificationResult.덷(DetailedSpeedG2.덷(from_EC));
                }

                if (this.TechnicalDataG2_2 != null)
                {
                    VerificationResult.덷(TechnicalDataG2_2.덷(from_EC));
                }

                foreach (global::뎡.돊 item in ActivitiesG2_2) { VerificationResult.덷(item.덷(from_EC)); }
            }

            #endregion
        }
        catch (Exception exc)
        {
            // Any exception, such as a certificate identifier mismatch, replaces
            // VerificationResult with one built from the message. This discards everything
            // gathered so far, for example a passing G1 result when the G2 chain then fails.
            VerificationResult = new(exc.Message);
        }

        // A failing result is also recorded as a note, prefixed with the mismatch text.
        if (!VerificationResult.돛())
        {
            string se = (string)ContentMismatchText + d.hb.돈() + VerificationResult;
            Notes.Add(new(VuFileNoteKind.돎, se));
        }

    }


    public VuDownloadFile() { }
}
