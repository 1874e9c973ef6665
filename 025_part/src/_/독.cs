using System.Collections.Generic;

namespace 돛
{
    /// <summary>
    /// The data one evaluation runs on: the driver's activity list and the weeks it covers.
    /// </summary>
    internal class 독
    {
        private readonly 돖.뎈 활동목록 = new 돖.뎈();

        private readonly 덿목록 주목록 = new 덿목록();

        public 돖.뎈 돎() => 활동목록;

        public 덿목록 뎛() => 주목록;
    }

    /// <summary>A week of the evaluation, from its start to seven days later.</summary>
    internal class 덿
    {
        private readonly DateTime 시작시각;

        public 덿(DateTime 시작)
        {
            시작시각 = 시작;
        }

        public DateTime 덷() => 시작시각;

        public DateTime 돎() => 시작시각.AddDays(7);
    }

    /// <summary>The weeks of an evaluation in time order.</summary>
    internal class 덿목록 : List<덿>
    {
        /// <summary>The week before the given one, or null.</summary>
        public 덿 덷(덿 주)
        {
            int 첨자 = IndexOf(주);
            return 첨자 > 0 ? this[첨자 - 1] : null;
        }

        /// <summary>The week after the given one, or null.</summary>
        public 덿 돎(덿 주)
        {
            int 첨자 = IndexOf(주);
            return 첨자 >= 0 && 첨자 + 1 < Count ? this[첨자 + 1] : null;
        }
    }
}

namespace 돖
{
    /// <summary>The activity list of an evaluation: 뎶 entries as change points of 돎.덻.</summary>
    internal class 뎈 : global::돎.덻
    {
        public new 뎶 덷(DateTime 시각, bool 포함) => base.덷(시각, 포함) as 뎶;

        public new 뎶 돎(DateTime 시각, bool 포함) => base.돎(시각, 포함) as 뎶;

        public 뎶 돎(int 첨자) => this[첨자] as 뎶;

        /// <summary>
        /// Minutes of the given codes inside from..to; stretches no entry covers count under the
        /// default code.
        /// </summary>
        public double 덷(DateTime 시작, DateTime 끝, string[] 코드들, string 기본코드)
        {
            Dictionary<string, double> 합계 = new Dictionary<string, double>();
            base.덷(시작, 끝, (합계, 기본코드));
            double 구한값 = 0;
            foreach (string 코드 in 코드들)
            {
                if (합계.TryGetValue(코드, out double 분))
                {
                    구한값 += 분;
                }
            }
            return 구한값;
        }

        protected override void 덷(global::돎.돐 구간, TimeSpan 길이, object 대상)
        {
            (Dictionary<string, double> 합계, string 기본코드) = ((Dictionary<string, double>, string))대상;
            string 코드 = 구간 == null ? 기본코드 : 구간.돎();
            합계[코드] = (합계.TryGetValue(코드, out double 분) ? 분 : 0) + global::돎.돟.덷(길이);
        }
    }
}
