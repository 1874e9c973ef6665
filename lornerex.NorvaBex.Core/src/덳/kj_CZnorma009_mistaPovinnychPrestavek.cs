/*
 * Runs the EU 561 evaluation and then turns it into the Czech norm. After the base pass, it
 * removes every finding whose exact type is listed in vyrazene_typy. Breaks are checked day by day
 * with the nested KontrolaPrestavek. Its overrides decide which values count, how many minutes
 * each break segment is credited, and how the break spans are trimmed to 45 minutes. Each
 * shortfall is reported as a DrivingBreakNotKept.
 */
using d;

using lornerex.NorvaBex.API.Tacho;

using 덳;

using 돛;

// The EU 561 findings the list below hides, under their readable names (the evaluator 돖.Norm561_2017 creates
// them under these; the extended-driving aggregate is created by nothing yet).
using de = Norm561Findings.ExtendedDrivingOverTwiceWeekly;
using 독 = Norm561Findings.DailyDrivingOver9Hours;
using 덹 = Norm561Findings.BreakNotTaken;
using 뎺 = Norm561Findings.BreakNotTakenIrregular;



namespace 덳;

class NormCz13 : 돖.Norm561_2017
{
    public override string 돇()
        => hb.돔돪();

    public override DateTime 돖()
        => new DateTime(2000, 1, 1);

    public override string 덷()
        => hb.돛돒();

    public override string 뎜()
        => lornerex.NorvaBex.API.Localization.locMessages.n_CZ13_norma;

    public override List<DayUnitInfo> 덳()
        => [];

    /// <summary>
    /// Uses a fresh checker on each call and passes this norm as kategorie, so the findings it
    /// builds are handed to this norm's 덷.
    /// </summary>
    public override void 돎(global::돎.DriverEvaluation ridic, 돛.EvaluationData kniha, 돛.EvaluationDay urad)
    {
        NormCz13.KontrolaPrestavek t = new();

        t.덷(ridic, this, kniha, kniha.돛(), urad, /* delat_doporuceni: */ false);
    }


    public static lornerex.App.bbVersionText vt_normy = new(hb.뎴돔(), hb.돒돣(), hb.뎴돢(), lornerex.App.Localization.bbLocalizationPriority.k_priorita_uplna, hb.뎴뎴());




    public override void 돇(global::돎.DriverEvaluation ridic, 돛.EvaluationData kniha)
    {
        // The base evaluation must run first so that its findings exist before the filter below
        // runs.
        base.돇(ridic, kniha);

        // Matching uses the exact runtime type from GetType, so a subclass of a listed type is not
        // removed.
        kniha.뎚().RemoveAll(t => vyrazene_typy.Contains(t.GetType()));
    }

    static readonly Type[] vyrazene_typy = [typeof(de), typeof(독), typeof(돤), typeof(뎔), typeof(NormGroup), typeof(뎥), typeof(뎘), typeof(덹), typeof(뎺)];

    class KontrolaPrestavek
        : global::돎.BreakEvaluatorBase
    {
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so před_korekcemi only gates the hb.돋() comparison;
        /// the other three strings are accepted at any time.
        /// </summary>
        protected override bool 덷(string hodnota_overeni, bool před_korekcemi)
            => hodnota_overeni == hb.뎚돬()
            || hodnota_overeni == hb.뎚뎴()
            || hodnota_overeni == hb.돐()
            || hodnota_overeni == hb.돋() && před_korekcemi;

        /// <summary>
        /// When the change point's 돎() equals hb.돫(), its 돖() minutes are returned and zda_dopln is
        /// set if they plus primarni_nastaveni.돖() exceed 270, e.g. 200 + 80 = 280 sets it.
        /// Otherwise 0 is returned and 돖() alone is tested against 270.
        /// </summary>
        protected override double 덷(돛.EvaluationData kniha, global::돎.BreakEvaluatorBase.ea primarni_nastaveni, 돖.ActivityEntry celkem_dny, out bool zda_dopln)
        {
            if (((global::돎.ChangePoint)celkem_dny).돎() == hb.돫())
            {
                double pp = ((global::돎.ChangePoint)celkem_dny).돖();

                zda_dopln = primarni_nastaveni.돖() + pp > 270;

                return ((global::돎.ChangePoint)celkem_dny).돖();
            }

            zda_dopln = primarni_nastaveni.돖() > 270;

            return 0;
        }


        /// <summary>
        /// With chyba set, a full 45 is credited and both flags are set. A segment under 15 counts
        /// as 0. A segment of 15 or more counts in full, and hod_bez_kor is set once it brings
        /// 뎛().돎() to 45 or more, e.g. 30 + 15.
        /// </summary>
        protected override double 덷(global::돎.BreakEvaluatorBase.ea primarni_nastaveni, double nepl_vstup, bool chyba, out bool hod_bez_kor, out bool dop)
        {
            if (chyba)
            {
                hod_bez_kor = true;
                dop = true;

                return 45;
            }
            else
            {
                if (nepl_vstup >= 15)
                {
                    hod_bez_kor = primarni_nastaveni.뎛().돎() + nepl_vstup >= 45;
                    dop = false;

                    return nepl_vstup;
                }
                else
                {
                    hod_bez_kor = false;
                    dop = false;
                    return 0;
                }
            }
        }


        /// <summary>
        /// The first pass keeps spans only up to the one where their running length reaches 45. The
        /// second pass cuts the excess of 돎() over 45 from the front spans, never below 15 each.
        /// Example: spans 20 and 40 with 돎() = 60 give an excess of 15. The first span can only
        /// drop to 15, which leaves 10 to carry. The second span becomes 30, so the spans total 45.
        /// </summary>
        protected override void 덷(global::돎.SpanSet primarni_vstup)
        {
            double del = 0;

            primarni_vstup.돛(false);

            for (int i = 0; i < primarni_vstup.덷().Count; i++)
            {
                global::돎.Span ri = primarni_vstup.덷()[i];
                del += ri.돛();

                if (del >= 45)
                {
                    while (primarni_vstup.덷().Count > i + 1)
                    {
                        primarni_vstup.덷().RemoveAt(primarni_vstup.덷().Count - 1);
                    }

                    break;
                }
            }


            double od_smaz = primarni_vstup.돎() - 45;

            for (int i = 0; i < primarni_vstup.덷().Count; i++)
            {
                global::돎.Span ri = primarni_vstup.덷()[i];

                if (ri.돛() - od_smaz >= 15)
                {
                    ri.돎(ri.돛() - od_smaz);
                    od_smaz = 0;
                }
                else
                {
                    od_smaz -= ri.돛() - 15;
                    ri.돎(15);
                }

                if (od_smaz <= 0)
                    break;
            }
        }


        protected override void 덷(global::돎.DriverEvaluation ridic, 돛.Norm kategorie, 돛.EvaluationData kniha, global::돎.BreakEvaluatorBase.ea uprava)
        {
            // The dates come from the 뎙() and 덳() change points, uprava.돖() becomes the graded
            // minute value, and 뎛().돎() becomes the second value.
            kategorie.덷(ridic, kniha, new DrivingBreakNotKept(((global::돎.ChangePoint)uprava.뎙()).덷(), ((global::돎.ChangePoint)uprava.덳()).돛(), uprava.돖(), uprava.뎛().돎()));
        }
    }
}
