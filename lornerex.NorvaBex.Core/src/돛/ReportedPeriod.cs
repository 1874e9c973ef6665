using System.Collections.Generic;

namespace 돛
{
    /// <summary>
    /// A period the driver reported outside the recorded activities (its kind says how the
    /// evaluation treats it), with its text and note; 덷(bool) marks it as taken into the
    /// assignments.
    /// </summary>
    internal class ReportedPeriod
    {
        public enum eh { 돎, 돛, 뎡 }

        private DateTime 시작시각;
        private DateTime 끝시각;
        private readonly eh 종류;
        private readonly string 내용;
        private readonly string 비고;
        private bool 반영;

        public ReportedPeriod(DateTime 시작, DateTime 끝, eh 종류값, string 내용값, string 비고값)
        {
            시작시각 = 시작;
            끝시각 = 끝;
            종류 = 종류값;
            내용 = 내용값;
            비고 = 비고값;
        }

        public DateTime 덷() => 시작시각;

        public DateTime 돎() => 끝시각;

        public eh 돛() => 종류;

        public bool 뎜() => 반영;

        /// <summary>The text the driver gave the period.</summary>
        public string 덳() => 내용;

        public void 덷(bool 값) => 반영 = 값;
    }

    /// <summary>The reported periods of an evaluation.</summary>
    internal class ReportedPeriodList : List<ReportedPeriod>
    {
        /// <summary>Whether a period of the kind overlaps the window.</summary>
        public bool 덷(DateTime 시작, DateTime 끝, ReportedPeriod.eh 종류) => Exists(기간 => 기간.돛() == 종류 && 기간.덷() < 끝 && 기간.돎() > 시작);

        /// <summary>Whether a period with the text overlaps the window.</summary>
        public bool 덷(DateTime 시작, DateTime 끝, string 내용) => Exists(기간 => 기간.덳() == 내용 && 기간.덷() < 끝 && 기간.돎() > 시작);
    }

    /// <summary>
    /// A shift of the driver from 돎() to 돛(), with its label and kind; the evaluation widens it
    /// (뎚()..뎓()) to the activities it covers.
    /// </summary>
    internal class DriverShift
    {
        private DateTime 시작시각;
        private DateTime 끝시각;
        private DateTime 덮인시작;
        private DateTime 덮인끝;
        private string 이름 = d.hb.돏();
        private ActionKind 종류 = global::돛.ActionKind.덷;

        public string ckg = d.hb.돏();

        public DateTime 돎() => 시작시각;

        public DateTime 돛() => 끝시각;

        public DateTime 뎚() => 덮인시작;

        public void 돇(DateTime 시각) => 덮인시작 = 시각;

        public DateTime 뎓() => 덮인끝;

        public void 돖(DateTime 시각) => 덮인끝 = 시각;

        public string 뎜() => 이름;

        public ActionKind 뎛() => 종류;
    }

    /// <summary>The shifts of an evaluation.</summary>
    internal class DriverShiftList : List<DriverShift>
    {
    }

    /// <summary>A place entry of the driver (a Marker): its time, place and whether it was entered at the start of a day.</summary>
    internal class PlaceEntry : Marker
    {
        public PlaceEntry() : base(DateTime.MinValue, d.hb.돏(), d.hb.돛뎪(), d.hb.돏()) { }

        public DateTime cna { get => Time; set => Time = value; }
        public string cnc { get => Code; set => Code = value; }
        private bool 시작;

        public bool 덷() => 시작;
    }

    /// <summary>The place entries of an evaluation.</summary>
    internal class PlaceEntryList : MarkerList
    {
    }

    /// <summary>The evaluation's further settings.</summary>
    internal class EvaluationSettings
    {
    }
}
