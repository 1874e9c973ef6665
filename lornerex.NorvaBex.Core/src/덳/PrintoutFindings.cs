/*
 * Declares three findings that take no constructor arguments and keep no data. Each one derives
 * from 뎍, carries the 돛.ReportedFinding attribute, and supplies only a message key, fixed results
 * from 돛() and 덷(), and texts picked from d.hb. Since nothing is measured, their grades never
 * change.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Nepředložení správného počtu výtisků ve správném čase.</summary>
    [돛.ReportedFinding]
    internal class PrintoutsNotPresented : 뎍
    {
        public override bbLoc 덳() => locMessages.n_AETR_msg_NepredlozenSpravnyPocetListyVytisku;

        /// <summary>
        /// The grade depends on no data and is always ek.돇.
        /// </summary>
        public override global::돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

        /// <summary>
        /// All three classes here return ej.돇.
        /// </summary>
        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

        public override string 돇() => d.hb.뎴돎();

        public override string 돖() => d.hb.돢돊();

        public override string 뎜() => d.hb.뎓덷();
    }

    ///<summary>Nevyhotovení výtisku.</summary>
    [돛.ReportedFinding]
    internal class PrintoutNotMade : 뎍
    {
        public override bbLoc 덳() => locMessages.n_AETR_msg_NevyhotoveniVytisku;

        /// <summary>
        /// Unlike the other two classes here, this one is fixed at ek.돎.
        /// </summary>
        public override global::돛.Finding.ek 돛() => global::돛.Finding.ek.돎;

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

        public override string 돇() => d.hb.뎴돤();

        public override string 돖() => d.hb.뎡뎦();

        public override string 뎜() => d.hb.돀뎜();
    }

    ///<summary>Chybný druh činnosti.</summary>
    [돛.ReportedFinding]
    internal class WrongActivityType : 뎍
    {
        public override bbLoc 덳() => locMessages.n_AETR_msg_NespravnyDruhCinnosti;

        /// <summary>
        /// Always the heaviest grade, like PrintoutsNotPresented.
        /// </summary>
        public override global::돛.Finding.ek 돛() => global::돛.Finding.ek.돇;

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.돇;

        public override string 돇() => d.hb.뎴돎();

        /// <summary>
        /// This class has no 뎜 override, so WrongActivityType keeps the base-class result, unlike
        /// the two classes above.
        /// </summary>
        public override string 돖() => d.hb.돢뎁();
    }
}
