namespace 돎;

internal partial class VuDownloadFile
{
    /// <summary>
    /// Puts the daily activity blocks in the order of their days (a download may hold them in any
    /// order).
    /// </summary>
    private void 돛()
    {
        Activities.Sort((a, b) => a.덷.돛.CompareTo(b.덷.돛));
        ActivitiesG2.Sort((a, b) => (a.덷.돛()?.돛 ?? default).CompareTo(b.덷.돛()?.돛 ?? default));
        ActivitiesG2_2.Sort((a, b) => (a.덷.돛()?.돛 ?? default).CompareTo(b.덷.돛()?.돛 ?? default));
    }
}
