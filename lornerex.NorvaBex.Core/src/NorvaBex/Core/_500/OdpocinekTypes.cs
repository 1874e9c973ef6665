/*
 * Defines the rest and driving-time infringement types in the Odpocinky namespace, each a subclass
 * of InfringementType that supplies a ParametrPrestupku category, a localized Typ message, a
 * Zavaznost severity, a SazbaPrestupku rate and the PovolenoText and DatumOdDatumDo4text keys.
 * Most parameterized constructors record the period in DatumCasOd and DatumCasDo, store the
 * measured minutes, pass a per-type minute limit and a measured or derived value to the inherited
 * NastavPovolenoZjisteno, and append bbLocParam-formatted minutes to the inherited Vysvetleni
 * list. Zavaznost is recomputed on every read from Minut, PraktickyMinut or DoMinut, so changing
 * those properties later changes the severity but not what the constructor already passed on.
 * Parameterless constructors leave Minut at its default of zero.
 */
using System;
using System.Collections.Generic;

using lornerex.NorvaBex.API.Localization;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Infringement;
using NorvaBex.Core.Prestupky;
using static NorvaBex.Core.Prestupky.Infringement;


namespace NorvaBex.Core._500
{
    namespace Odpocinky
    {
        /// <summary>
        /// Driving-time case with a 600-minute (10 h) limit. Severity depends on both the measured
        /// driving minutes and the PraktickyMinut value supplied alongside them.
        /// </summary>
        class _11HodinDenniOdpocinek : InfringementType 
        {
            /// <summary>
            /// Categorised as driving (Rizeni), like _9HodinDenniOdpocinek, while every other
            /// minute-based class in this namespace uses a rest, weekly or period category.
            /// </summary>
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Rizeni; } }

            #region typ

            /// <summary>
            /// Measured minutes from the constructor's prest argument; every Zavaznost threshold
            /// below compares against this value in minutes.
            /// </summary>
            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            /// <summary>
            /// Second minute value passed as praktMinut; only the top severity tier reads it.
            /// </summary>
            private double praktickyMinut;

            public double PraktickyMinut
            {
                get { return praktickyMinut; }
                set { praktickyMinut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_PrekroceniDenniDobyRizeni10Hodin; }
            }

            #endregion

            #region zavaznost

            /// <summary>
            /// Checks run from most to least severe, so the first match wins. The 900-minute tier
            /// also needs PraktickyMinut under 270: Minut 950 with PraktickyMinut 200 gives
            /// SilnaNeboOpakovana, but with PraktickyMinut 300 it falls through to the 720 check
            /// and gives Zavazna. Minut 700 gives StredniZavaznosti; anything under 660, including
            /// the zero left by the parameterless constructor, gives MalaZavaznost.
            /// </summary>
            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    if (this.Minut >= 900 && this.PraktickyMinut < 270) return TypZavaznostPrestupku.SilnaNeboOpakovana;
                    if (this.Minut >= 720) return TypZavaznostPrestupku.Zavazna;
                    if (this.Minut >= 660) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.MalaZavaznost;
                }
            }

            #endregion

            /// <summary>
            /// Leaves Minut and PraktickyMinut at zero and calls neither NastavPovolenoZjisteno nor
            /// Vysvetleni.Add, so an instance built this way reads as MalaZavaznost.
            /// </summary>
            public _11HodinDenniOdpocinek() { }
            public _11HodinDenniOdpocinek(DateTime od, DateTime dp, double prest, double praktMinut)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                this.PraktickyMinut = praktMinut;
                // The limit is the fixed 600 and the second argument is the raw measured minutes,
                // not the excess over the limit.
                this.NastavPovolenoZjisteno(600, prest);
                // Only prest is added to the explanation; praktMinut affects severity but is not
                // listed here.
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            /// <summary>
            /// Uses rate s22_1, while _9HodinDenniOdpocinek and Doba_odpocinku_pod_11_hodin use
            /// s22_2_awbx.
            /// </summary>
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Prekrocena zakonem povolena doba denniho odpoceku 11 hodin 

            /// <summary>
            /// These two text keys are also returned by _9HodinDenniOdpocinek, so changing the
            /// texts behind them changes both types.
            /// </summary>
            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_11HodinDenniOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_PrekroceniDenniDobyRizeni10HodinUsekPocasKteryRizeniTrvalo; }
            }

            #endregion
        }
        /// <summary>
        /// Driving-time case with a 540-minute (9 h) limit, otherwise shaped like
        /// _11HodinDenniOdpocinek but without a second minute value.
        /// </summary>
        class _9HodinDenniOdpocinek : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Rizeni; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaRizeniProdlouzenaNad9Hodin; }
            }

            #endregion

            #region zavaznost

            /// <summary>
            /// Ascending checks: Minut 590 gives MalaZavaznost, 620 gives StredniZavaznosti, and
            /// 660 or more gives Zavazna. There is no SilnaNeboOpakovana tier for this type.
            /// </summary>
            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    if (this.Minut < 600) return TypZavaznostPrestupku.MalaZavaznost;
                    if (this.Minut < 660) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.Zavazna;
                }
            }

            #endregion

            public _9HodinDenniOdpocinek() { }
            public _9HodinDenniOdpocinek(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                // The limit is 540 minutes, which is lower than the 600 at which severity leaves
                // MalaZavaznost, so values between 540 and 599 stay at the lowest severity.
                this.NastavPovolenoZjisteno(540, prest);
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            /// <summary>
            /// Shares rate s22_2_awbx with Doba_odpocinku_pod_11_hodin.
            /// </summary>
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_2_awbx; } }
            #region Prekrocena zakonem povolena doba denniho odpoceku 9 hodin

            /// <summary>
            /// Reuses the 11-hour text keys from _11HodinDenniOdpocinek rather than separate ones.
            /// </summary>
            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_11HodinDenniOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_PrekroceniDenniDobyRizeni10HodinUsekPocasKteryRizeniTrvalo; }
            }

            #endregion
        }
        /// <summary>
        /// Rest case in which prest is a long stretch of minutes, compared with 1020 minutes (17
        /// h); severity does not depend on the amount.
        /// </summary>
        class Denni_odpocinek24hodin : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_NenalezenDenniOdpocinek24; }
            }

            #endregion

            #region zavaznost

            /// <summary>
            /// Fixed at the top tier whatever Minut holds, so the constructor's minutes only feed
            /// NastavPovolenoZjisteno and the explanation.
            /// </summary>
            public override TypZavaznostPrestupku Zavaznost
            {
                get { return TypZavaznostPrestupku.SilnaNeboOpakovana; }
            }

            #endregion

            public Denni_odpocinek24hodin() { }
            public Denni_odpocinek24hodin(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                // The second argument is the excess over 1020: prest 1500 passes 480, while prest
                // below 1020 passes a negative number.
                this.NastavPovolenoZjisteno(1020, prest - 1020);
                // Formatted with MinToDHM rather than the MinToHMShort used by the shorter per-day
                // types, since prest here is a value of 1020 minutes or more.
                this.Vysvetleni.Add(bbLocParam.MinToDHM(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Denni odpocinek 24 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; }
            }

            #endregion
        }
        /// <summary>
        /// Same structure, limit and texts as Denni_odpocinek_24hodin; only the Typ message
        /// differs, so the caller's choice of class is what distinguishes the two cases.
        /// </summary>
        class Delsi_nez_25hodin_odpocinek : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_NenalezenDenniOdpocinek25; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get { return TypZavaznostPrestupku.SilnaNeboOpakovana; }
            }

            #endregion

            public Delsi_nez_25hodin_odpocinek() { }
            public Delsi_nez_25hodin_odpocinek(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                // As in the 24-hour type, the excess over 1020 is passed: prest 1600 gives 580.
                this.NastavPovolenoZjisteno(1020, prest - 1020);
                this.Vysvetleni.Add(bbLocParam.MinToDHM(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Denni odpocinek 25 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; }
            }

            #endregion
        }
        /// <summary>
        /// Like the 24- and 25-hour rest types, but the limit is 1380 minutes (23 h) and a
        /// different DatumOdDatumDo4text key is used.
        /// </summary>
        class Denni_odpocinek_delsi_nez_30_hodin : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_NenalezenDenniOdpocinek30; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get { return TypZavaznostPrestupku.SilnaNeboOpakovana; }
            }

            #endregion

            public Denni_odpocinek_delsi_nez_30_hodin() { }
            public Denni_odpocinek_delsi_nez_30_hodin(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                // Excess over 1380 is passed: prest 1500 gives 120, and prest under 1380 gives a
                // negative value.
                this.NastavPovolenoZjisteno(1380, prest - 1380);
                this.Vysvetleni.Add(bbLocParam.MinToDHM(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Denni odpocinek 30 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                // Returns the 30-hour key, while PovolenoText still uses the same 24-hour key as
                // the other rest types.
                get { return d.hb.n_561_2017_dsc_30HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek2100minut; }
            }

            #endregion
        }
        /// <summary>
        /// Rest case judged against 660 minutes (11 h), with severity falling as the measured rest
        /// rises.
        /// </summary>
        class Doba_odpocinku_pod_11_hodin : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaOdpocinkuPod11Hodin; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    // Strict greater-than comparisons set the boundaries: Minut 650 gives
                    // MalaZavaznost, exactly 600 gives StredniZavaznosti, exactly 510 gives
                    // Zavazna, and a zero Minut from the parameterless constructor also gives
                    // Zavazna.
                    if (this.Minut > 600) return TypZavaznostPrestupku.MalaZavaznost;
                    if (this.Minut > 510) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.Zavazna;
                }
            }

            #endregion

            public Doba_odpocinku_pod_11_hodin() { }
            public Doba_odpocinku_pod_11_hodin(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                // The measured rest is passed as is, alongside the 660-minute limit.
                this.NastavPovolenoZjisteno(660, prest);
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            /// <summary>
            /// One of two types using rate s22_2_awbx; the other rest types use s22_1.
            /// </summary>
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_2_awbx; } }
            #region Doba odpocinku pod 11 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; }
            }

            #endregion
        }
        /// <summary>
        /// Rest case judged against 540 minutes (9 h); the same three-tier thresholds are used by
        /// both Doba_odpocinku_v_prubehu_*_pod_9_hodiny types.
        /// </summary>
        class Doba_odpocinku_pod_9_hodin : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaOdpocinku30Pod9Hodin; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    // Lower rest is worse: Minut 400 gives Zavazna, 450 gives StredniZavaznosti,
                    // and 480 or more gives MalaZavaznost, so a zero Minut from the parameterless
                    // constructor reads as Zavazna.
                    if (this.Minut < 420) return TypZavaznostPrestupku.Zavazna;
                    if (this.Minut < 480) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.MalaZavaznost;
                }
            }

            #endregion

            public Doba_odpocinku_pod_9_hodin() { }
            public Doba_odpocinku_pod_9_hodin(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                // Limit 540 with the raw measured rest.
                this.NastavPovolenoZjisteno(540, prest);
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Doba odpocinku o 30 minut pod 9 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                // Uses the 30-hour DatumOdDatumDo4text key, unlike the 24/25 variants of the
                // 9-hour rest types.
                get { return d.hb.n_561_2017_dsc_30HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek2100minut; }
            }

            #endregion
        }
        /// <summary>
        /// Split-rest case carrying two values: the measured total in Minut and PraktickyMinut, and
        /// the second value, not Minut, drives both severity and the limit comparison.
        /// </summary>
        class Doba_odpocinku_delena_nedostatecna : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            /// <summary>
            /// Supplied as the constructor's praktickyMinut argument; severity and
            /// NastavPovolenoZjisteno read this value, not Minut.
            /// </summary>
            private double praktickyMinut;

            public double PraktickyMinut
            {
                get { return praktickyMinut; }
                set { praktickyMinut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaOdpocinkuDelenaNedostatecna; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    // Same thresholds as Doba_odpocinku_pod_9_hodin but applied to PraktickyMinut:
                    // with Minut 600 and PraktickyMinut 450 the result is StredniZavaznosti,
                    // whatever Minut holds.
                    if (this.PraktickyMinut < 420) return TypZavaznostPrestupku.Zavazna;
                    if (this.PraktickyMinut < 480) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.MalaZavaznost;
                }
            }

            #endregion

            public Doba_odpocinku_delena_nedostatecna() { }
            public Doba_odpocinku_delena_nedostatecna(DateTime od, DateTime dp, double prest, double praktickyMinut)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                this.PraktickyMinut = praktickyMinut;
                // The 540-minute limit is paired with praktickyMinut, so Minut only appears in the
                // explanation.
                this.NastavPovolenoZjisteno(540, praktickyMinut);
                // Two entries are appended in a fixed order, prest first and praktickyMinut
                // second; anything reading Vysvetleni by position depends on this order.
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(praktickyMinut)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Doba odpocinku delena nedostatecna

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; }
            }

            #endregion
        }
        /// <summary>
        /// Rest within a 24-hour window judged against 540 minutes; behaviour is identical to
        /// Doba_odpocinku_v_prubehu_25_pod_9_hodiny apart from the Typ message.
        /// </summary>
        class Doba_odpocinku_v_prubehu_24_pod_9_hodiny : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaOdpocinkuVPrubehu24Pod9Hodin; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    // Minut 400 gives Zavazna, 479 gives StredniZavaznosti, 480 gives
                    // MalaZavaznost.
                    if (this.Minut < 420) return TypZavaznostPrestupku.Zavazna;
                    if (this.Minut < 480) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.MalaZavaznost;
                }
            }

            #endregion

            public Doba_odpocinku_v_prubehu_24_pod_9_hodiny() { }
            public Doba_odpocinku_v_prubehu_24_pod_9_hodiny(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                this.NastavPovolenoZjisteno(540, prest);
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Doba odpocinku pod 9 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; }
            }

            #endregion
        }
        /// <summary>
        /// Counterpart of the 24-hour window type for a 25-hour window, with the same limit,
        /// thresholds, rate and texts; only Typ differs.
        /// </summary>
        class Doba_odpocinku_v_prubehu_25_pod_9_hodiny : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaOdpocinkuVPrubehu25Pod9Hodin; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    if (this.Minut < 420) return TypZavaznostPrestupku.Zavazna;
                    if (this.Minut < 480) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.MalaZavaznost;
                }
            }

            #endregion

            public Doba_odpocinku_v_prubehu_25_pod_9_hodiny() { }
            public Doba_odpocinku_v_prubehu_25_pod_9_hodiny(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                this.NastavPovolenoZjisteno(540, prest);
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Doba odpocinku v prubehu 25 pod 9 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; }
            }

            #endregion
        }
        /// <summary>
        /// Rest within a 24-hour window judged against 660 minutes. Unlike the 9-hour variants, it
        /// also records related infringements passed in by the caller.
        /// </summary>
        class Doba_odpocinku_v_prubehu_24_pod_11_hodin : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaOdpocinkuVPrubehu24Pod11Hodin; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    // Minut 500 gives Zavazna, 550 gives StredniZavaznosti, and 600 or more gives
                    // MalaZavaznost. These boundaries use less-than, unlike the greater-than
                    // checks of Doba_odpocinku_pod_11_hodin, so exactly 600 falls in MalaZavaznost
                    // here but in StredniZavaznosti there.
                    if (this.Minut < 510) return TypZavaznostPrestupku.Zavazna;
                    if (this.Minut < 600) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.MalaZavaznost;
                }
            }

            #endregion

            public Doba_odpocinku_v_prubehu_24_pod_11_hodin() { }
            /// <summary>
            /// The souvisejici list is required by this constructor; the parameterless constructor
            /// leaves the related list as the base class sets it.
            /// </summary>
            public Doba_odpocinku_v_prubehu_24_pod_11_hodin(DateTime od, DateTime dp, double prest, List<Infringement> souvisejici)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                this.NastavPovolenoZjisteno(660, prest);
                // Copies the caller's items into the inherited _Souvisejici collection rather than
                // keeping the caller's list, so later changes to souvisejici do not show up here.
                this._Souvisejici.AddRange(souvisejici);
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Doba odpocinku pod 11 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; }
            }

            #endregion
        }
        /// <summary>
        /// Identical to the 24-hour window 11-hour type, including the related-infringement list,
        /// except for the Typ message.
        /// </summary>
        class Doba_odpocinku_v_prubehu_25_pod_11_hodin : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaOdpocinkuVPrubehu25Pod11Hodin; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    // Same tiers as the 24-hour variant: below 510 gives Zavazna, 510 to 599 gives
                    // StredniZavaznosti, and 600 or more gives MalaZavaznost.
                    if (this.Minut < 510) return TypZavaznostPrestupku.Zavazna;
                    if (this.Minut < 600) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.MalaZavaznost;
                }
            }

            #endregion

            public Doba_odpocinku_v_prubehu_25_pod_11_hodin() { }
            public Doba_odpocinku_v_prubehu_25_pod_11_hodin(DateTime od, DateTime dp, double prest, List<Infringement> souvisejici)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                this.NastavPovolenoZjisteno(660, prest);
                // Related infringements are appended after NastavPovolenoZjisteno and before the
                // explanation text, as in the 24-hour variant.
                this._Souvisejici.AddRange(souvisejici);
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Doba odpocinku v prubehu 25 pod 11 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; }
            }

            #endregion
        }
        /// <summary>
        /// Rest-category case with no Minut property of its own; severity reads the inherited
        /// DoMinut, and the constructors attach a decision object.
        /// </summary>
        class Zaporna_doba_vycerpani_odpocinku: InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.Odpocinek; } }

            #region typ

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_PorusenaOsadkaRizenim; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    // Checks run from highest to lowest: DoMinut 90 gives Zavazna, 45 gives
                    // StredniZavaznosti, and exactly 30 or less gives MalaZavaznost.
                    if (this.DoMinut > 60) return TypZavaznostPrestupku.Zavazna;
                    if (this.DoMinut > 30) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.MalaZavaznost;
                }
            }

            #endregion
            /// <summary>
            /// Decision descriptor attached to every instance of the outer type; it only overrides
            /// Popis.
            /// </summary>
            public class di : DecisionInfo
            {
                public override string Popis
                {
                    // Converts the localized message to a string with an explicit cast on each
                    // read, so the text follows whatever conversion bbLoc defines at that moment.
                    get { return (string)locMessages.n_561_2017_cmt_RozhodnutiKontrolora; }
                }
            }
            /// <summary>
            /// Unlike the other parameterless constructors, this one does work: it attaches a new
            /// di so that _DenniOdpocinek is set even without dates.
            /// </summary>
            public Zaporna_doba_vycerpani_odpocinku() 
            {
                this._DenniOdpocinek = new di();
            }
            /// <summary>
            /// Does not chain to the parameterless constructor, so it assigns _DenniOdpocinek
            /// itself. It sets no minutes and calls neither NastavPovolenoZjisteno nor
            /// Vysvetleni.Add.
            /// </summary>
            public Zaporna_doba_vycerpani_odpocinku(DateTime od, DateTime dp)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this._DenniOdpocinek = new di();
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Zaporna doba vycerpani odpocinku

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_DenniOdpocinek11hodin; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_ZaporniDobaVycerpaniOdpocinkuMin420; }
            }

            /// <summary>
            /// The only type here that overrides ZbyvaText.
            /// </summary>
            public override string ZbyvaText
            {
                get { return d.hb.n_561_2017_dsc_zbytek; }
            }

            #endregion
        }
        /// <summary>
        /// Weekly driving case judged against 3360 minutes (56 h), with four severity tiers.
        /// </summary>
        class Tydenni_doba_rizeni_nad_56_hodin : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.TydenniDobaRizeni; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaRizeniVTydnuViceNez56Hodin; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    // Descending checks: Minut 4300 gives SilnaNeboOpakovana, 4000 gives Zavazna,
                    // 3700 gives StredniZavaznosti, and anything under 3600, such as 3400, gives
                    // MalaZavaznost.
                    if (this.Minut >= 4200) return TypZavaznostPrestupku.SilnaNeboOpakovana;
                    if (this.Minut >= 3900) return TypZavaznostPrestupku.Zavazna;
                    if (this.Minut >= 3600) return TypZavaznostPrestupku.StredniZavaznosti;
                    return TypZavaznostPrestupku.MalaZavaznost;
                }
            }

            #endregion

            public Tydenni_doba_rizeni_nad_56_hodin() { }
            public Tydenni_doba_rizeni_nad_56_hodin(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                // Limit 3360 with the raw weekly driving minutes.
                this.NastavPovolenoZjisteno(3360, prest);
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Tydenni doba rizeni nad 56 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_11HodinDenniOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; }
            }

            #endregion
        }
        /// <summary>
        /// Two-week driving case judged against 5400 minutes (90 h).
        /// </summary>
        class Dvoutydenni_doba_rizeni_nad_90_hodin : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.DvoutydenniDobaRizeni; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_DobaRizeniVeDvouTydnechViceNez90Hodin; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get
                {
                    // Ascending checks: Minut 5800 gives MalaZavaznost, 6100 gives
                    // StredniZavaznosti, 6500 gives Zavazna, and 6750 or more gives
                    // SilnaNeboOpakovana.
                    if (this.Minut < 6000) return TypZavaznostPrestupku.MalaZavaznost;
                    if (this.Minut < 6300) return TypZavaznostPrestupku.StredniZavaznosti;
                    if (this.Minut < 6750) return TypZavaznostPrestupku.Zavazna;
                    return TypZavaznostPrestupku.SilnaNeboOpakovana;
                }
            }

            #endregion

            public Dvoutydenni_doba_rizeni_nad_90_hodin() { }
            public Dvoutydenni_doba_rizeni_nad_90_hodin(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                // Limit 5400 with the raw two-week driving minutes.
                this.NastavPovolenoZjisteno(5400, prest);
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Dvoutydenni doba rizeni nad 90 hodin

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_11HodinDenniOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                // Returns ZbyvaZPertrt, the same key that Nepredlozeni_rozpisu_sluzeb uses.
                get { return d.hb.ZbyvaZPertrt; }
            }

            #endregion
        }
        /// <summary>
        /// Period-category case with a fixed severity. The minutes are stored and shown, but no
        /// limit is passed on.
        /// </summary>
        class Doba_ridici_bez_odpocinku_v_tydnu : InfringementType 
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.ObdobiOmezeni; } }

            #region typ

            private double minut;

            public double Minut
            {
                get { return minut; }
                set { minut = value; }
            }

            #endregion

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_NenalezenaNahradaOdpocinku; }
            }

            #endregion

            #region zavaznost

            /// <summary>
            /// Always StredniZavaznosti; Minut plays no part.
            /// </summary>
            public override TypZavaznostPrestupku Zavaznost
            {
                get { return TypZavaznostPrestupku.StredniZavaznosti; }
            }

            #endregion

            public Doba_ridici_bez_odpocinku_v_tydnu() { }
            /// <summary>
            /// Unlike the other minute-based constructors, it does not call NastavPovolenoZjisteno,
            /// so only dates, Minut and the explanation text are set.
            /// </summary>
            public Doba_ridici_bez_odpocinku_v_tydnu(DateTime od, DateTime dp, double prest)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
                this.Minut = prest;
                this.Vysvetleni.Add(bbLocParam.MinToHMShort(prest)); 
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Doba ridici bez odpocinku - tyden

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_11HodinDenniOdpocinekOdpCasText; }
            }

            #endregion
        }
        /// <summary>
        /// Period-category case carrying only a date range: there is no minute value, no limit and
        /// no explanation text.
        /// </summary>
        class Chybne_umisteni_nahrady_ve_8_tydenim_obdobi : InfringementType
        {
            public override ParametrPrestupku ParametrPrestupku { get { return ParametrPrestupku.ObdobiOmezeni; } }

            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_ChybneUmisteniNahradyVeCtyrtydennimCyklu; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                // Always StredniZavaznosti, as there is no measured value to grade.
                get { return TypZavaznostPrestupku.StredniZavaznosti; }
            }

            #endregion

            public Chybne_umisteni_nahrady_ve_8_tydenim_obdobi() { }
            /// <summary>
            /// Sets only DatumCasOd and DatumCasDo.
            /// </summary>
            public Chybne_umisteni_nahrady_ve_8_tydenim_obdobi(DateTime od, DateTime dp)
            {
                this.DatumCasOd = od;
                this.DatumCasDo = dp;
            }
            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_1; } }
            #region Chybne umisteni nahrady

            public override string PovolenoText
            {
                get { return d.hb.n_561_2017_dsc_24HodinOdpocinekOdpCasText; }
            }

            public override string DatumOdDatumDo4text
            {
                get { return d.hb.n_561_2017_dsc_11HodinDenniOdpocinekOdpCasText; }
            }

            #endregion
        }
        /// <summary>
        /// This and the two types after it carry the Vypusteno attribute, have only a parameterless
        /// constructor, use rate s22_3 and do not override ParametrPrestupku, so they take that
        /// category from the base class.
        /// </summary>
        [Vypusteno]
        class Nespravny_rucni_nebo_digitalni_zaznam_casu_resp_aktivity : InfringementType
        {
            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ { get { return locMessages.n_561_2017_msg_NespravnyRucniNeboDigitalniZaznam; } }

            #endregion

            #region zavaznost

            /// <summary>
            /// Always MalaZavaznost.
            /// </summary>
            public override TypZavaznostPrestupku Zavaznost { get { return TypZavaznostPrestupku.MalaZavaznost; } }

            #endregion


            public Nespravny_rucni_nebo_digitalni_zaznam_casu_resp_aktivity() { }

            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_3; } }
            #region Nespravny rucni nebo digitalni zaznam casu resp aktivity ridicem

            public override string PovolenoText { get { return d.hb.n_561_2017_dsc_11HodinDenniOdpocinekOdpCasText; } }
            public override string DatumOdDatumDo4text { get { return d.hb.n_561_2017_dsc_30HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek2100minut; } }
            /// <summary>
            /// Overrides OmezeniOd with a fixed date built anew on each read;
            /// Nepredlozeni_rozpisu_sluzeb does the same, while Nepredlozeni_zaznamu_o_aktivite
            /// does not.
            /// </summary>
            public override DateTime OmezeniOd { get { return new DateTime(2016, 3, 1); } }
            #endregion
        }
        /// <summary>
        /// Record-based case with no time data; everything it reports comes from constant
        /// overrides.
        /// </summary>
        [Vypusteno]
        class Nepredlozeni_zaznamu_o_aktivite : InfringementType
        {
            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ { get { return locMessages.n_561_2017_msg_NepredlozeniZaznamuOPrestupku; } }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost { get { return TypZavaznostPrestupku.MalaZavaznost; } }

            #endregion


            public Nepredlozeni_zaznamu_o_aktivite() { }

            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_3; } }
            #region Nepredlozeni zaznamu o aktivite

            /// <summary>
            /// PovolenoText uses a key of its own, not the shared 24-hour or 11-hour keys.
            /// </summary>
            public override string PovolenoText { get { return d.hb.n_561_2017_dsc_ProtoZeRidicNewjevilOznakyUnaveZKontrolyVyplyva24hodinOdpocinek; } }
            public override string DatumOdDatumDo4text { get { return d.hb.n_561_2017_dsc_24HodinOdpocinekUsekPocasKteremRidicNemelDenniOdpocinekAVypocitalZbytek1440minut; } }
            #endregion
        }
        /// <summary>
        /// Roster-based case; its constant overrides include a fixed OmezeniOd like
        /// Nespravny_rucni_nebo_digitalni_zaznam_casu_resp_aktivity.
        /// </summary>
        [Vypusteno]
        class Nepredlozeni_rozpisu_sluzeb : InfringementType 
        {
            #region typ prestupku

            public override lornerex.App.Localization.bbLoc Typ
            {
                get { return locMessages.n_561_2017_msg_NepredlozeniRozpisuSluzeb; }
            }

            #endregion

            #region zavaznost

            public override TypZavaznostPrestupku Zavaznost
            {
                get { return TypZavaznostPrestupku.MalaZavaznost; }
            }

            #endregion


            public Nepredlozeni_rozpisu_sluzeb() { }

            public override SazbaPrestupku SazbaPrestupkuKZ { get { return SazbaPrestupku.s22_3; } }
            #region Nepredlozeni rozpisu sluzeb

            /// <summary>
            /// PovolenoText uses a key of its own, while DatumOdDatumDo4text reuses ZbyvaZPertrt
            /// from Dvoutydenni_doba_rizeni_nad_90_hodin.
            /// </summary>
            public override string PovolenoText { get { return d.hb.n_561_2017_dsc_rozpisSluzebMámPrestavkuOdvozuRidicu; } }
            public override string DatumOdDatumDo4text { get { return d.hb.ZbyvaZPertrt; } }
            public override DateTime OmezeniOd { get { return new DateTime(2016, 3, 1); } }
            #endregion
        }
    }
}
