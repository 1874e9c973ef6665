namespace 돎;

/// <summary>
/// The VU download file under its obfuscated name and member names, as the VU importer 돎.VuImporter
/// reads it: aka-akc the overviews, akd-akf the days, akg-aki events and faults, akl-akn technical
/// data (first generation, second, second version 2). A day list with no block read is null, as
/// the importer tests.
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

    public global::뎡.뎅 akl => TechnicalData;
    public global::뎡.뎑 akm => TechnicalDataG2;
    public global::뎡.VuTechnicalDataG2_2 akn => TechnicalDataG2_2;

    public void 돇(Stream stream) => Load(stream);
}
