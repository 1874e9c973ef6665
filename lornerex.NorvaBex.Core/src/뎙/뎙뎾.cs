using lornerex.App.Localization;

namespace 뎙
{
    /// <summary>
    /// Country symbols not entered at the start or end of the daily work periods (Regulation
    /// 165/2014, digital tachograph): one finding per run of days without them, from the first
    /// day's start to the last day's end, with the number of days.
    /// </summary>
    [돛.ReportedFinding]
    class 뎾 : 돖.Norm165Violation
    {
        public 뎾() { }

        public 뎾(System.DateTime start, System.DateTime end, int days)
        {
            base.덷(start);
            base.돎(end);
            this.뎔().Add(new bbLocParam(bbLocParamType.Number, days.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        public override bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_165_msg_NebylVlozenSymbolZemeDigi;

        public override 돛.Finding.ek 돛() => global::돛.Finding.ek.돎;

        public override 돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

        public override string 돇() => nameof(뎾);

        public override string 돖() => d.hb.돢뎁();
    }
}
