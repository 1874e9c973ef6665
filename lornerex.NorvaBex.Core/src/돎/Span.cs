/*
 * A time span with start chn, end cho, a kind string chp and a flag chq, plus a correction in
 * minutes that is subtracted from the measured length. It offers containment and overlap tests,
 * length setters anchored at either end, clamping, and subtraction of another span that can leave
 * a second piece.
 */
using 돛;
using 돖;
using System;

namespace 돎
{
    class Span
    {
        public DateTime chn = DateTime.MinValue;
        public DateTime cho = DateTime.MaxValue;
        public string chp = d.hb.돏();
        public bool chq = true;

        public override string ToString()
        {
            return chn.ToString() + d.hb.돈() + cho.ToString();
        }

        public Span(DateTime 시작시각, DateTime 끝시각)
        {
            chn = 시작시각;
            cho = 끝시각;
        }

        public Span(DateTime 시작시각, double 지속분)
        {
            chn = 시작시각;
            cho = 시작시각.AddMinutes(지속분);
        }

        public Span(DateTime 시작시각, DateTime 끝시각, string 구간종류)
        {
            chn = 시작시각;
            cho = 끝시각;
            chp = 구간종류;
        }

        /// <summary>
        /// The start is excluded and the end included.
        /// </summary>
        public bool 덷(DateTime 시각)
        {
            return 시각 > chn && 시각 <= cho;
        }

        /// <summary>
        /// 돛() reports the measured length minus this correction, and 돎(double) adds it back,
        /// applying the value as minutes. Setting a length of 30 with a correction of 5 puts the
        /// end 35 minutes after the start.
        /// </summary>
        double 보정분;
        public double 돎() { return 보정분; }
        public void 덷(double 값) { 보정분 = 값; }

        public double 돛() { return EvaluationTime.덷(chn, cho) - this.돎(); }
        public void 돎(double 초) { cho = chn.AddMinutes(초 + this.돎()); }

        public double 돇() { return EvaluationTime.덷(chn, cho); }
        public void 돛(double 초) { chn = cho.AddMinutes(-초); }

        public bool 돖()
        {
            return chn >= cho;
        }

        /// <summary>
        /// Overlap test; spans that only touch at an endpoint do not count.
        /// </summary>
        public bool 덷(DateTime 시각1, DateTime 시각2)
        {
            if (chn >= 시각1 && chn < 시각2)
            {
                return true;
            }
            if (cho > 시각1 && cho <= 시각2)
            {
                return true;
            }
            if (시각1 >= chn && 시각1 < cho)
            {
                return true;
            }
            if (시각2 > chn && 시각2 <= cho)
            {
                return true;
            }
            return false;
        }

        public bool 덷(Span 다른가지)
        {
            return this.덷(다른가지.chn, 다른가지.cho);
        }

        public void 돎(DateTime 시각1,DateTime 시각2)
        {
            if (chn < 시각1) chn = 시각1;
            if (cho > 시각2) cho = 시각2;
        }

        public void 뎜()
        {
            chn = System.DateTime.MinValue;
            cho = System.DateTime.MinValue;
        }

        /// <summary>
        /// Sets the end from the start, without the correction.
        /// </summary>
        public void 돇(double 초)
        {
            cho = chn.AddMinutes(초);
        }

        //돗베이스_차집합
        public void 덷(Span 다른돗, out Span 돗나머지)
        {
            // Subtracts 다른돗 from this span. Nothing changes if either span is empty or they do not
            // overlap; a fully covered span collapses to MinValue, and a partial overlap trims one
            // side. When 다른돗 lies strictly inside, this span keeps the left part and 돗나머지 gets the
            // right: 10:00–12:00 minus 10:30–11:00 leaves 10:00–10:30 and 11:00–12:00.
            돗나머지 = null;

            if (다른돗.돖())
            {
                return;
            }
            if (this.돖())
            {
                return;
            }
            if (다른돗.chn >= cho)
            {
                return;
            }
            if (다른돗.cho <= chn)
            {
                return;
            }
            if (chn >= 다른돗.chn && cho <= 다른돗.cho)
            {
                this.뎜();
                return;
            }
            if (다른돗.chn >= chn && 다른돗.cho <= cho)
            {
                if (다른돗.chn > chn)
                {
                    if (다른돗.cho < cho)
                    {
                        돗나머지 = new Span(다른돗.cho, cho, chp);
                    }
                    cho = 다른돗.chn;
                }
                else
                {
                    chn = 다른돗.cho;
                }
                return;
            }
            if (다른돗.cho > chn && 다른돗.cho <= cho)
            {
                chn = 다른돗.cho;
                return;
            }
            if (다른돗.chn > chn && 다른돗.chn < cho)
            {
                cho = 다른돗.chn;
                return;
            }
        }

        /// <summary>
        /// The copy keeps start, end and kind; the correction returns to 0 and chq to true.
        /// </summary>
        public virtual Span 덷()
        {
            return new Span(chn, cho, chp);
        }
    }
}
