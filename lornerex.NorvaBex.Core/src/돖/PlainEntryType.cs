using lornerex.App.Localization;
using 돎;

namespace 돖;

/// <summary>
/// Entry type whose action is Finding.ej.돖; its display strings are built from ckp and the base text.
/// </summary>
[돛.ReportedFinding]
internal class PlainEntryType : 돛.Finding
{
    public override string 뎛() => ckp;
    public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돖;
    public override 돛.Finding.ek 돛() => global::돛.Finding.ek.덷;
    public override string 돇() => d.hb.돏();
    public override string 돖() => d.hb.돏();
    public override string 돏() => d.hb.돔돦();
	public override lornerex.App.Localization.bbLoc 덳() => new lornerex.App.Localization.bbLoc(d.hb.돔뎼(), 뎫());
	public override string 뎚() => d.hb.돏();
    /// <summary>
    /// Falls back to the default string when the base lookup returns null.
    /// </summary>
    public override string 덵() => base.덷((string)null) ?? d.hb.돏();
    public override string 뎓() => 뎛() + d.hb.돇돈();
    public override string 돒() => 뎓() + base.덷((string)null);
}
