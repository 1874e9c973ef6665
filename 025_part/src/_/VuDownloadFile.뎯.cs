namespace 돎;

/// <summary>
/// The VU download file under its obfuscated name and member names, as the VU importer 덴 and the
/// DBR III vehicle task read it: aka-akc the overviews, akd-akf the days, akg-aki events and
/// faults, akj-akk detailed speed, akl-akn technical data (first generation, second, second
/// version 2). A day list with no block read is null, as the callers test.
/// </summary>
internal class 뎯 : VuDownloadFile
{
    public global::뎡.돜 aka => Overview;
    public global::뎡.돘 akb => OverviewG2;
    public global::뎡.돕 akc => OverviewG2_2;

    public List<global::뎡.돍> akd => Activities.Count > 0 ? Activities : null;
    public List<global::뎡.뎷> ake => ActivitiesG2.Count > 0 ? ActivitiesG2 : null;
    public List<global::뎡.돊> akf => ActivitiesG2_2.Count > 0 ? ActivitiesG2_2 : null;

    public global::뎡.뎢 akg => EventsAndFaults;
    public global::뎡.뎬 akh => EventsAndFaultsG2;
    public global::뎡.뎖 aki => EventsAndFaultsG2_2;

    public global::뎡.덯 akj => DetailedSpeed;
    public global::뎡.덴 akk => DetailedSpeedG2;

    public global::뎡.뎅 akl => TechnicalData;
    public global::뎡.뎑 akm => TechnicalDataG2;
    public global::뎡.VuTechnicalDataG2_2 akn => TechnicalDataG2_2;

    public void 돇(Stream stream) => Load(stream);

    public byte[] 덷() => RawContent;

    /// <summary>
    /// The downloadable period of the first overview read (first generation, second, second
    /// version 2), or null when the file holds no overview or its overview no period.
    /// </summary>
    public 뎶 돎()
    {
        TachoData.Vu.VuDownloadablePeriod period = Overview?.DownloadablePeriod ?? OverviewG2?.DownloadablePeriod.돛() ?? OverviewG2_2?.DownloadablePeriod.돛();
        return period == null ? null : new 뎶 { ajn = period };
    }

    /// <summary>
    /// The block of a VU download that holds its downloadable period (ajn). Nested: a namespace-level
    /// 돎.뎶 would take the place of 돖.뎶 (the evaluation's activity entry) in the files of namespace 돎.
    /// </summary>
    internal class 뎶
    {
        public TachoData.Vu.VuDownloadablePeriod ajn;
    }
}
