/*
 * Defines fixed-metadata violation types for tachograph records, a labour-code working-time norm,
 * and the violations that norm raises. pripravData rebuilds this norm's activity list from the
 * context records, adding unresolved EU 561 events. vytvorZavady copies the spans of every EU 561
 * defect into this result, and these spans are what kontrolujDen checks for shift length and
 * breaks. kontrolujTyden checks weekly totals, and kontrolujCelkove checks a rolling average. Both
 * pripravData and vytvorZavady read EU 561 results from the shared context, so those results must
 * already be in kontext.Vysledky() when this norm runs.
 */
using System;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Core.Data;
using lornerex.NorvaBex.Core.Kontroly;
using lornerex.NorvaBex.Core.Normy;
using lornerex.NorvaBex.Core.Poruseni;

namespace lornerex.NorvaBex.Core.Poruseni
{
    /// <summary>
    /// Porušení - Nesprávný ruční záznam.
    /// </summary>
    [RegistrovanePoruseni]
    internal class jednotlivePoruseniNorem_NespravnyRucniZaznam : jednotlivePoruseniNorem_0
    {
        /// <summary>
        /// Low severity in the records category; the citation pair is also used by the two
        /// missing-reason violations below.
        /// </summary>
        override public bbLoc get_popis() => locMessages.n_561_2017_msg_NespravnyRucniZaznam;
        override public Zavaznost get_zavaznost() => Zavaznost.Nizka;
        override public Kategorie get_kategorie() => Kategorie.Zaznamy;
        override public string get_EU_CitaceID() => Texty.CitaceClen7Odst10();
        override public string get_EU_CitaceCLID() => Texty.ClanekNarizeni165_2014();
        /// <summary>
        /// Only this class overrides the validity start, so the other violations in this block keep
        /// whatever the base class returns.
        /// </summary>
        override public DateTime get_platnostOd() => new DateTime(2016, 3, 1);
    }

    /// <summary>
    /// Porušení - Neprovedený ruční zaznam (analog).
    /// </summary>
    [RegistrovanePoruseni]
    internal class jednotlivePoruseniNorem_NeprovedenRuciAZaznam : jednotlivePoruseniNorem_0
    {
        /// <summary>
        /// The analog and digital missing-entry violations differ only in their description;
        /// severity, category and both citations are the same.
        /// </summary>
        override public bbLoc get_popis() => locMessages.n_561_2017_msg_NeprovedenRucniZapisAnalog;
        override public Zavaznost get_zavaznost() => Zavaznost.Stredni;
        override public Kategorie get_kategorie() => Kategorie.Zaznamy;
        override public string get_EU_CitaceID() => Texty.CitaceNevypnutiTachografu();
        override public string get_EU_CitaceCLID() => Texty.Clanek9Odst3PismB();
    }

    /// <summary>
    /// Porušení - Neprovedený ruční zaznam digi.
    /// </summary>
    [RegistrovanePoruseni]
    internal class jednotlivePoruseniNorem_NeprovedenDigiRuciZaznam : jednotlivePoruseniNorem_0
    {
        override public bbLoc get_popis() => locMessages.n_561_2017_msg_NeprovedenRucniZaznamDigi;
        override public Zavaznost get_zavaznost() => Zavaznost.Stredni;
        override public Kategorie get_kategorie() => Kategorie.Zaznamy;
        override public string get_EU_CitaceID() => Texty.CitaceNevypnutiTachografu();
        override public string get_EU_CitaceCLID() => Texty.Clanek9Odst3PismB();
    }

    /// <summary>
    /// Porušení pracovního režimu = NASKENOVANA DOBA NA CESTE JAKO PRESTAVKA.
    /// </summary>
    [RegistrovanePoruseni]
    internal class ruleOfWorking_DobaNaCesteJakoPrestavka : jednotlivePoruseniNorem_0
    {
        /// <summary>
        /// Shares its citation with the out-of-scope driving violation below, but uses a different
        /// article reference.
        /// </summary>
        override public bbLoc get_popis() => locMessages.n_561_2017_msg_DobaNaCesteJakoPrestavka;
        override public Zavaznost get_zavaznost() => Zavaznost.Stredni;
        override public Kategorie get_kategorie() => Kategorie.Zaznamy;
        override public string get_EU_CitaceID() => Texty.CitaceJizdaJakoPrestavka();
        override public string get_EU_CitaceCLID() => Texty.Clanek9Odst3PismA();
    }

    /// <summary>
    /// Porušení pracovního režimu = NASKENOVANA JÍZDA OUT-NENÍ JINÉ PRÁCE.
    /// </summary>
    [RegistrovanePoruseni]
    internal class ruleOfWorking_JizdaOutNeniJinePrace : jednotlivePoruseniNorem_0
    {
        override public bbLoc get_popis() => locMessages.n_561_2017_msg_JizdaOutNeniJinePrace;
        override public Zavaznost get_zavaznost() => Zavaznost.Stredni;
        override public Kategorie get_kategorie() => Kategorie.Zaznamy;
        override public string get_EU_CitaceID() => Texty.CitaceJizdaJakoPrestavka();
        override public string get_EU_CitaceCLID() => Texty.Clanek9Odst3PismC();
    }

    /// <summary>
    /// Porušení pracovního režimu = CHYBÍ RUČNÍ DŮVOD Z SEZNAMU.
    /// </summary>
    [RegistrovanePoruseni]
    internal class ruleOfWorking_ChybiRuciDuvodList : jednotlivePoruseniNorem_0
    {
        override public bbLoc get_popis() => locMessages.n_561_2017_msg_ChybiRucneDuvodList;
        override public Zavaznost get_zavaznost() => Zavaznost.Stredni;
        override public Kategorie get_kategorie() => Kategorie.Zaznamy;
        override public string get_EU_CitaceID() => Texty.CitaceClen7Odst10();
        override public string get_EU_CitaceCLID() => Texty.ClanekNarizeni165_2014();
    }

    /// <summary>
    /// Porušení pracovního režimu = CHYBÍ RUČNÍ DŮVOD K VYTISKU.
    /// </summary>
    [RegistrovanePoruseni]
    internal class ruleOfWorking_ChybiRuciDuvodVytisk : jednotlivePoruseniNorem_0
    {
        override public bbLoc get_popis() => locMessages.n_561_2017_msg_ChybiRucneDuvodVytisk;
        override public Zavaznost get_zavaznost() => Zavaznost.Stredni;
        override public Kategorie get_kategorie() => Kategorie.Zaznamy;
        override public string get_EU_CitaceID() => Texty.CitaceClen7Odst10();
        override public string get_EU_CitaceCLID() => Texty.ClanekNarizeni165_2014();
    }

    /// <summary>
    /// Porušení pracovního režimu = NESPRÁVNÝ TYP TACHOGRAFU.
    /// </summary>
    [RegistrovanePoruseni]
    internal class ruleOfWorking_NespravnyTypTachografu : jednotlivePoruseniNorem_0
    {
        /// <summary>
        /// Medium severity, like every other class in this block except the first, which is Nizka.
        /// </summary>
        override public bbLoc get_popis() => locMessages.n_561_2017_msg_NespravnyTyptachografu;
        override public Zavaznost get_zavaznost() => Zavaznost.Stredni;
        override public Kategorie get_kategorie() => Kategorie.Zaznamy;
        override public string get_EU_CitaceID() => Texty.CitacePouzitiTachografu();
        override public string get_EU_CitaceCLID() => Texty.ClanekNarizeni165_2014();
    }
}

namespace lornerex.NorvaBex.Core.Normy
{
    /// <summary>
    /// Norma pracovní doby dle zákoníku práce.
    /// </summary>
    internal class NormaZakonikPrace : NormaBase
    {
        /// <summary>
        /// Number of weeks passed to PrumerPracovniDoba.NajdiPrekroceni when the overall average
        /// working time is checked.
        /// </summary>
        private const int PocetTydnuPrumeru = 26;

        /// <summary>
        /// Verze modulu.
        /// </summary>
        public static bbVersionText Version = new bbVersionText(Texty.VerzeZakonikPraceJmeno(), Texty.VerzeZakonikPraceDatum(), Texty.VerzeZakonikPraceKratkyNazev(), (bbLocalizationPriority)2, Texty.VerzeZakonikPraceReadme());

        override public string getKod() { return Texty.NormaZakonikPraceKod(); }
        override public string getNazev() { return Texty.NormaZakonikPraceNazev(); }
        /// <summary>
        /// The norm reports itself active unconditionally.
        /// </summary>
        override public bool jeAktivni() { return true; }
        override public string getNazevNormy() => (string)locMessages.n_589_5A_norma;
        /// <summary>
        /// Returns a fresh instance on each call, so callers identify the norm type with a type
        /// test, as pripravData and vytvorZavady do for TypNormyEU561.
        /// </summary>
        override public TypNormy getTypNormy() => new TypNormyZakonikPrace();

        /// <summary>
        /// Replaces this result's activity list with synthetic entries built from the raw records,
        /// so later sums see shifts rather than individual records.
        /// </summary>
        protected override void pripravData(KontextKontroly kontext, VysledekNormy vysledek)
        {
            SeznamIntervalu smeny = new SeznamIntervalu();
            // Holds the first record of the work span currently open, or null while the driver is
            // on rest or free time.
            Zaznam zacatekPrace = null;

            // sloučím záznamy práce do souvislých úseků
            foreach (Zaznam zaznam in kontext.zaznamy)
            {
                // Every record in kontext.zaznamy is cast to ZaznamCinnosti, so the list must
                // contain only activity records.
                string cinnost = ((ZaznamCinnosti)zaznam).getCinnost();

                // Any activity other than rest or free time opens a span, including standby,
                // driving and breaks. A record that opens a span is then tested by the next block
                // too, but cannot close it because its activity is not rest.
                if (zacatekPrace == null && cinnost != Texty.CinnostOdpocinek() && cinnost != Texty.CinnostVolno())
                {
                    zacatekPrace = zaznam;
                }

                if (zacatekPrace != null)
                {
                    if (cinnost == Texty.CinnostOdpocinek() || cinnost == Texty.CinnostVolno())
                    {
                        // The span runs from the start of the opening record to the start of the
                        // first rest or free record. For work starting at 06:00 and rest starting
                        // at 14:30, the interval is 06:00–14:30. A span still open when the
                        // records run out is not added.
                        smeny.Pridej(new Interval(((ZaznamCinnosti)zacatekPrace).getZacatek(), ((ZaznamCinnosti)zaznam).getZacatek()));
                        zacatekPrace = null;
                    }
                }
            }

            // Clearing first discards any activities left from an earlier preparation, so the list
            // holds only what this method adds.
            vysledek.Cinnosti().Clear();
            smeny.Serad(true);

            foreach (Interval item in smeny.Polozky())
            {
                // Each merged span becomes a work entry at its start and a rest entry at its end,
                // and both are tied to the span start by the second argument.
                vysledek.Cinnosti().Pridej(item.zacatek, item.zacatek, Texty.CinnostPrace(), false);
                vysledek.Cinnosti().Pridej(item.konec, item.zacatek, Texty.CinnostOdpocinek(), true);
            }

            // doplním nevyřešené události z normy EU
            foreach (VysledekNormy jinyVysledek in kontext.Vysledky())
            {
                // Only results whose norm type is EU 561 contribute events. Results of other
                // norms, this one included, are skipped.
                if (jinyVysledek.Norma().getTypNormy() is TypNormyEU561)
                {
                    foreach (Udalost udalost in jinyVysledek.Udalosti().Seznam())
                    {
                        // Resolved events are left out. Each unresolved one is added as driving
                        // from its start, followed by rest from its end.
                        if (!udalost.jeVyresena())
                        {
                            vysledek.Cinnosti().Pridej(udalost.zacatek, udalost.zacatek, Texty.CinnostRizeni(), false);
                            vysledek.Cinnosti().Pridej(udalost.konec, udalost.zacatek, Texty.CinnostOdpocinek(), true);
                        }
                    }
                }
            }
            // Called once, after both the shift entries and the EU 561 events have been added.
            vysledek.Cinnosti().Dokonci(true);
        }

        /// <summary>
        /// Rebuilds this result's defects as confirmed copies of the time spans of all EU 561
        /// defects in the context. If no EU 561 result is present, the defect list stays empty.
        /// </summary>
        public override void vytvorZavady(KontextKontroly kontext, VysledekNormy vysledek)
        {
            vysledek.Zavady().Clear();
            SeznamIntervalu useky = new SeznamIntervalu();

            foreach (VysledekNormy jinyVysledek in kontext.Vysledky())
            {
                if (jinyVysledek.Norma().getTypNormy() is TypNormyEU561)
                {
                    foreach (Zavada zavada in jinyVysledek.Zavady())
                    {
                        // Intervals from every EU 561 result are gathered into one list before any
                        // defect is created.
                        useky.Pridej(new Interval(zavada.getZacatek(), zavada.getKonec()));
                    }
                }
            }

            foreach (Interval item in useky.Polozky())
            {
                Zavada novaZavada = new Zavada(vysledek, item.zacatek);
                novaZavada.setKonec(item.konec);
                // Defects created here are marked confirmed straight away.
                novaZavada.setPotvrzeno(true);
                vysledek.Zavady().Add(novaZavada);
            }
        }

        /// <summary>
        /// No work is done after the checks for this norm.
        /// </summary>
        public override void poKontrole(KontextKontroly kontext, VysledekNormy vysledek)
        {
        }

        /// <summary>
        /// Noční doba od 22:00 předchozího dne do 6:00.
        /// </summary>
        protected override bool nocniObdobi(DateTime den, out DateTime od, out DateTime doCasu)
        {
            // For a day D the night period runs from 22:00 on D-1 to 06:00 on D, giving eight
            // hours that straddle midnight. The method always returns true.
            od = den.AddDays(-1);
            od = new DateTime(od.Year, od.Month, od.Day, 22, 0, 0);
            doCasu = new DateTime(den.Year, den.Month, den.Day, 6, 0, 0);
            return true;
        }

        public override void kontrolujDen(KontextKontroly kontext, VysledekNormy vysledek, Zavada zavada)
        {
            // Standby, work and driving all count as working time for the daily limits. Rest is
            // passed separately to SoucetMinut.
            string[] pracovniCinnosti = new string[] { Texty.CinnostPohotovost(), Texty.CinnostPrace(), Texty.CinnostRizeni() };
            double odpracovano = vysledek.Cinnosti().SoucetMinut(zavada.getZacatek(), zavada.getKonec(), pracovniCinnosti, Texty.CinnostOdpocinek());

            // Only the night intervals that fall inside this defect's span are used to decide
            // whether the night-shift limit applies.
            SeznamIntervalu nocniUseky = vysledek.NocniUseky().Vyber(zavada.getZacatek(), zavada.getKonec());
            // Any working minute in those night intervals makes the shift a night shift. The limit
            // is then 600 minutes and the 780-minute limit is not checked. For example, 700
            // minutes with some night work raises the 10-hour violation, while the same 700
            // minutes entirely by day raises nothing.
            if (vysledek.Cinnosti().SoucetMinut(nocniUseky, new string[] { Texty.CinnostPohotovost(), Texty.CinnostPrace(), Texty.CinnostRizeni() }, Texty.CinnostOdpocinek()) > 0)
            {
                // noční směna nejvýše 10 hodin
                if (odpracovano > 600)
                {
                    this.pridejPoruseni(kontext, vysledek, new DelkaNocniSmenyPrekracuje10Hodin(zavada.getZacatek(), zavada.getKonec(), odpracovano));
                }
            }
            else if (odpracovano > 780)
            {
                // směna nejvýše 13 hodin
                this.pridejPoruseni(kontext, vysledek, new DelkaSmenyPrekracuje13Hodin(zavada.getZacatek(), zavada.getKonec(), odpracovano));
            }

            NormaPrestavek normaPrestavek = null;

            // The break rule depends on the same daily total. 541 minutes or more selects the
            // 45-minute rule, and exactly 540 still selects the 30-minute rule.
            if (odpracovano > 540)
            {
                normaPrestavek = new Prestavka45Minut();
            }
            else
            {
                normaPrestavek = new Prestavka30Minut();
            }

            // The chosen rule checks the defect span against this result's events and reports
            // through this norm, using nahlasPoruseni of the chosen class.
            normaPrestavek.Kontroluj(kontext, this, vysledek, vysledek.Udalosti(), zavada, false);
        }

        public override void kontrolujTyden(KontextKontroly kontext, VysledekNormy vysledek, TydenniUsek tyden)
        {
            // Unlike the daily check, the weekly sum counts only work and driving, not standby,
            // and passes an empty string where the daily check passes rest.
            double odpracovano = vysledek.Cinnosti().SoucetMinut(tyden.getZacatek(), tyden.getKonec(), new string[] { Texty.CinnostPrace(), Texty.CinnostRizeni() }, string.Empty);

            // 3600 minutes is 60 hours, and a violation is raised only above that. A week of
            // exactly 3600 minutes passes.
            if (odpracovano > 3600)
            {
                this.pridejPoruseni(kontext, vysledek, new PracovniDobaVTydnuViceNez60Hodin(tyden.getZacatek(), tyden.getKonec(), odpracovano));
            }
        }

        /// <summary>
        /// No per-period check is done for this norm.
        /// </summary>
        public override void kontrolujObdobi(KontextKontroly kontext, VysledekNormy vysledek, Obdobi obdobi)
        {
        }

        override public void kontrolujCelkove(KontextKontroly kontext, VysledekNormy vysledek)
        {
            // The base checks run first, before the average check adds its own violations.
            base.kontrolujCelkove(kontext, vysledek);

            // The threshold 2880 minutes is 48 hours. Each finding carries a start, an end and a
            // minute total, passed to the violation in that order.
            foreach ((DateTime, DateTime, double) nalez in PrumerPracovniDoby.NajdiPrekroceni(vysledek, PocetTydnuPrumeru, 2880, new string[] { Texty.CinnostPrace(), Texty.CinnostRizeni() }))
            {
                this.pridejPoruseni(kontext, vysledek, new PrumernaPracovniDobaViceNez48Hodin(nalez.Item1, nalez.Item2, nalez.Item3));
            }
        }

        /// <summary>
        /// Přestávka 30 minut pro směnu do 9 hodin.
        /// </summary>
        private class Prestavka30Minut : NormaPrestavek
        {
            /// <summary>
            /// Break, rest and driving all count as a break. The second argument is ignored.
            /// </summary>
            protected override bool jePrestavka(string cinnost, bool posledni)
            {
                return cinnost == Texty.CinnostPrestavka() || cinnost == Texty.CinnostOdpocinek() || cinnost == Texty.CinnostRizeni();
            }

            /// <summary>
            /// Only work records add to the worked time and return their length. Any other activity
            /// returns 0 and keeps the current total.
            /// </summary>
            protected override double zapocitejPraci(VysledekNormy vysledek, StavPrace stav, Zaznam zaznam, out bool prekroceno)
            {
                if (((ZaznamCinnosti)zaznam).getCinnost() == Texty.CinnostPrace())
                {
                    double delka = ((ZaznamCinnosti)zaznam).getDelka();
                    // 360 minutes is six hours. With 300 minutes already worked and a 90-minute
                    // work record, 300 + 90 = 390 > 360, so the limit is reported as exceeded and
                    // 90 is returned.
                    prekroceno = stav.getOdpracovano() + delka > 360;
                    return delka;
                }

                prekroceno = stav.getOdpracovano() > 360;
                return 0;
            }

            /// <summary>
            /// Returns 30, 15 or 0 and sets the two flags. The end of a shift always counts as
            /// fulfilled and finishes the evaluation, whatever the break length.
            /// </summary>
            protected override double vyhodnotPrestavku(StavPrace stav, double delkaPrestavky, bool konecSmeny, out bool splneno, out bool konec)
            {
                if (konecSmeny)
                {
                    splneno = true;
                    konec = true;
                    return 30;
                }

                if (delkaPrestavky >= 30)
                {
                    splneno = true;
                    konec = false;
                    return 30;
                }

                // A break of 15 to 29 minutes is fulfilled only when the previous break recorded
                // in the state was also at least 15 minutes, so two 15-minute parts together meet
                // the 30-minute rule.
                if (delkaPrestavky >= 15)
                {
                    splneno = stav.getPosledniPrestavka().getDelka() >= 15;
                    konec = false;
                    return 15;
                }

                splneno = false;
                konec = false;
                return 0;
            }

            /// <summary>
            /// Zero or one interval is left unchanged. Otherwise the list is sorted with
            /// Serad(false), and the first interval decides how many are passed to Ponech.
            /// </summary>
            protected override void upravPrestavky(SeznamIntervalu prestavky)
            {
                if (prestavky.Polozky().Count <= 1)
                {
                    return;
                }

                prestavky.Serad(false);

                // If the first interval after sorting lasts at least 30 minutes, Ponech(1) is
                // applied. Otherwise Ponech(2) is applied and the second interval gets a minimum
                // of 15.
                if (prestavky.Polozky()[0].getDelka() >= 30)
                {
                    prestavky.Ponech(1);
                    return;
                }

                prestavky.Ponech(2);
                prestavky.Polozky()[1].setMinimum(15);
            }

            /// <summary>
            /// The violation spans from the start of the first record to the end of the last record
            /// in the state and carries the minutes worked.
            /// </summary>
            protected override void nahlasPoruseni(KontextKontroly kontext, NormaBase norma, VysledekNormy vysledek, StavPrace stav)
            {
                norma.pridejPoruseni(kontext, vysledek, new NeposkytnutiPrestavkySmenaPod9Hodin(((ZaznamCinnosti)stav.getPrvniZaznam()).getZacatek(), ((ZaznamCinnosti)stav.getPosledniZaznam()).getKonec(), stav.getOdpracovano()));
            }
        }

        /// <summary>
        /// Přestávka 45 minut pro směnu nad 9 hodin.
        /// </summary>
        private class Prestavka45Minut : NormaPrestavek
        {
            /// <summary>
            /// Break detection and work counting match the 30-minute rule, including the 360-minute
            /// limit. Only the break evaluation and trimming differ.
            /// </summary>
            protected override bool jePrestavka(string cinnost, bool posledni)
            {
                return cinnost == Texty.CinnostPrestavka() || cinnost == Texty.CinnostOdpocinek() || cinnost == Texty.CinnostRizeni();
            }

            protected override double zapocitejPraci(VysledekNormy vysledek, StavPrace stav, Zaznam zaznam, out bool prekroceno)
            {
                if (((ZaznamCinnosti)zaznam).getCinnost() == Texty.CinnostPrace())
                {
                    double delka = ((ZaznamCinnosti)zaznam).getDelka();
                    prekroceno = stav.getOdpracovano() + delka > 360;
                    return delka;
                }

                prekroceno = stav.getOdpracovano() > 360;
                return 0;
            }

            /// <summary>
            /// Returns 45, 30, 15 or 0. Each shorter part is accepted only if the previous break
            /// covers the remainder, as in the steps below.
            /// </summary>
            protected override double vyhodnotPrestavku(StavPrace stav, double delkaPrestavky, bool konecSmeny, out bool splneno, out bool konec)
            {
                if (konecSmeny)
                {
                    splneno = true;
                    konec = true;
                    return 45;
                }

                if (delkaPrestavky >= 45)
                {
                    splneno = true;
                    konec = false;
                    return 45;
                }

                if (delkaPrestavky >= 30)
                {
                    // A 30–44 minute part is fulfilled when the previous break was at least 15
                    // minutes. For example, 15 then 30 makes 45.
                    splneno = stav.getPosledniPrestavka().getDelka() >= 15;
                    konec = false;
                    return 30;
                }

                if (delkaPrestavky >= 15)
                {
                    // A 15–29 minute part needs a previous break of at least 30 minutes, covering
                    // the other order of a 30 + 15 split.
                    splneno = stav.getPosledniPrestavka().getDelka() >= 30;
                    konec = false;
                    return 15;
                }

                splneno = false;
                konec = false;
                return 0;
            }

            /// <summary>
            /// After sorting with Serad(false), the first interval or the first two decide how many
            /// intervals are passed to Ponech.
            /// </summary>
            protected override void upravPrestavky(SeznamIntervalu prestavky)
            {
                if (prestavky.Polozky().Count <= 1)
                {
                    return;
                }

                prestavky.Serad(false);

                if (prestavky.Polozky()[0].getDelka() >= 45)
                {
                    prestavky.Ponech(1);
                    return;
                }

                // Two intervals are enough when their lengths add up to 45. For example, 25 + 20 =
                // 45 applies Ponech(2) with no minimum, because 25 is under 30, while 30 + 15 also
                // sets a minimum of 15 on the second.
                if (prestavky.Polozky()[0].getDelka() + prestavky.Polozky()[1].getDelka() >= 45)
                {
                    prestavky.Ponech(2);
                    if (prestavky.Polozky()[0].getDelka() >= 30)
                    {
                        prestavky.Polozky()[1].setMinimum(15);
                    }
                    return;
                }

                // Otherwise Ponech(3) is applied and each interval gets a minimum of 15. For
                // example, 20 + 15 = 35 falls short of 45 and takes this path.
                prestavky.Ponech(3);
                prestavky.Polozky()[0].setMinimum(15);
                prestavky.Polozky()[1].setMinimum(15);
                // Reaching here takes at least two intervals, but possibly only two, so the third
                // index is checked before use.
                if (prestavky.Polozky().Count > 2)
                {
                    prestavky.Polozky()[2].setMinimum(15);
                }
            }

            /// <summary>
            /// Same span and minutes as the 30-minute rule, but the violation raised is the one for
            /// shifts over nine hours.
            /// </summary>
            protected override void nahlasPoruseni(KontextKontroly kontext, NormaBase norma, VysledekNormy vysledek, StavPrace stav)
            {
                norma.pridejPoruseni(kontext, vysledek, new NeposkytnutiPrestavkySmena9Hodin(((ZaznamCinnosti)stav.getPrvniZaznam()).getZacatek(), ((ZaznamCinnosti)stav.getPosledniZaznam()).getKonec(), stav.getOdpracovano()));
            }
        }
    }

    /// <summary>
    /// Společný základ porušení zákoníku práce.
    /// </summary>
    internal abstract class PoruseniZakonikuPrace : PoruseniBase
    {
        /// <summary>
        /// Every labour-code violation inherits this norm name and paragraph. The under-nine-hours
        /// break violation overrides both.
        /// </summary>
        override public string get_nazevNormy() => (string)locMessages.n_589_5A_norma;
        override public string get_odstavec() => Texty.OdstavecZakonikPrace();
    }
}

namespace lornerex.NorvaBex.Core.Poruseni
{
    /// <summary>
    /// Průměrná pracovní doba více než 48 hodin.
    /// </summary>
    internal class PrumernaPracovniDobaViceNez48Hodin : PoruseniZakonikuPrace
    {
        /// <summary>
        /// Minutes passed from the average check. With the parameterless constructor it stays 0,
        /// and severity is then Nizka.
        /// </summary>
        private double doba;

        override public Skupina get_skupina() => Skupina.TydenniPracovniDoba;

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public double getDoba()
        {
            return this.doba;
        }

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public void setDoba(double value)
        {
            this.doba = value;
        }

        public PrumernaPracovniDobaViceNez48Hodin()
        {
        }

        /// <summary>
        /// Despite the parameter name, the value is a minute count. It is stored and also formatted
        /// with MinToHMShort as the single message parameter.
        /// </summary>
        public PrumernaPracovniDobaViceNez48Hodin(DateTime timeFrom, DateTime timeTo, double minutesInHHMM)
        {
            this.setZacatek(timeFrom);
            this.setKonec(timeTo);
            this.setDoba(minutesInHHMM);

            this.getParametry().Add(bbLocParam.MinToHMShort(minutesInHHMM));
        }

        override public bbLoc get_popis() => locMessages.n_589_5A_msg_PrumernaPracDobaViceNez48Hodin;

        /// <summary>
        /// 2940 minutes is 49 hours and 3120 is 52 hours. For example, 3000 minutes is Stredni, and
        /// exactly 3120 is Vysoka.
        /// </summary>
        override public Zavaznost get_zavaznost()
        {
            if (this.getDoba() < 2940)
            {
                return Zavaznost.Nizka;
            }
            if (this.getDoba() < 3120)
            {
                return Zavaznost.Stredni;
            }
            return Zavaznost.Vysoka;
        }

        override public Kategorie get_kategorie() => Kategorie.PracovniDoba;
        override public string get_EU_CitaceID() => Texty.CitaceZakonikPrace();
        override public string get_EU_CitaceCLID() => Texty.ClanekPracovniDoba();
    }

    /// <summary>
    /// Pracovní doba v týdnu více než 60 hodin.
    /// </summary>
    internal class PracovniDobaVTydnuViceNez60Hodin : PoruseniZakonikuPrace
    {
        /// <summary>
        /// Minutes passed from the weekly check, which only creates this violation above 3600.
        /// </summary>
        private double doba;

        override public Skupina get_skupina() => Skupina.TydenniPracovniDoba;

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public double getDoba()
        {
            return this.doba;
        }

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public void setDoba(double value)
        {
            this.doba = value;
        }

        public PracovniDobaVTydnuViceNez60Hodin()
        {
        }

        /// <summary>
        /// Stores the span and minutes, and adds the formatted duration as the message parameter,
        /// in the same way as the other violations here.
        /// </summary>
        public PracovniDobaVTydnuViceNez60Hodin(DateTime timeFrom, DateTime timeTo, double minutesInHHMM)
        {
            this.setZacatek(timeFrom);
            this.setKonec(timeTo);
            this.setDoba(minutesInHHMM);

            this.getParametry().Add(bbLocParam.MinToHMShort(minutesInHHMM));
        }

        override public bbLoc get_popis() => locMessages.n_589_5A_msg_PracDobaVTydnuViceNez60Hodin;

        /// <summary>
        /// 3660 minutes is 61 hours and 4200 is 70 hours. For example, a 65-hour week of 3900
        /// minutes is Stredni.
        /// </summary>
        override public Zavaznost get_zavaznost()
        {
            if (this.getDoba() < 3660)
            {
                return Zavaznost.Nizka;
            }
            if (this.getDoba() < 4200)
            {
                return Zavaznost.Stredni;
            }
            return Zavaznost.Vysoka;
        }

        override public Kategorie get_kategorie() => Kategorie.PracovniDoba;
        override public string get_EU_CitaceID() => Texty.CitaceZakonikPrace();
        override public string get_EU_CitaceCLID() => Texty.ClanekPracovniDoba();
    }

    /// <summary>
    /// Délka směny překračuje 13 hodin.
    /// </summary>
    internal class DelkaSmenyPrekracuje13Hodin : PoruseniZakonikuPrace
    {
        /// <summary>
        /// Minutes of work, standby and driving in the shift, as summed by kontrolujDen.
        /// </summary>
        private double doba;

        override public Skupina get_skupina() => Skupina.DelkaSmeny;

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public double getDoba()
        {
            return this.doba;
        }

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public void setDoba(double value)
        {
            this.doba = value;
        }

        public DelkaSmenyPrekracuje13Hodin()
        {
        }

        public DelkaSmenyPrekracuje13Hodin(DateTime timeFrom, DateTime timeTo, double minutesInHHMM)
        {
            this.setZacatek(timeFrom);
            this.setKonec(timeTo);
            this.setDoba(minutesInHHMM);

            this.getParametry().Add(bbLocParam.MinToHMShort(minutesInHHMM));
        }

        override public bbLoc get_popis() => locMessages.n_589_5A_msg_DelkaSmenyPrekracuje13Hodin;

        override public Zavaznost get_zavaznost()
        {
            // 840 minutes = 14 hours and 960 minutes = 16 hours, measured against the 13-hour
            // shift limit.
            if (this.getDoba() < 840)
            {
                return Zavaznost.Nizka;
            }
            if (this.getDoba() < 960)
            {
                return Zavaznost.Stredni;
            }
            return Zavaznost.Vysoka;
        }

        override public Kategorie get_kategorie() => Kategorie.PracovniDoba;
        override public string get_EU_CitaceID() => Texty.CitaceZakonikPrace();
        /// <summary>
        /// The shift-length violations use the same article reference as the travel-time-as-break
        /// violation.
        /// </summary>
        override public string get_EU_CitaceCLID() => Texty.Clanek9Odst3PismA();
    }

    /// <summary>
    /// Délka noční směny překračuje 10 hodin.
    /// </summary>
    internal class DelkaNocniSmenyPrekracuje10Hodin : PoruseniZakonikuPrace
    {
        /// <summary>
        /// Minutes worked in a shift that included night work, and always above 600 when raised by
        /// kontrolujDen.
        /// </summary>
        private double doba;

        override public Skupina get_skupina() => Skupina.NocniSmena;

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public double getDoba()
        {
            return this.doba;
        }

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public void setDoba(double value)
        {
            this.doba = value;
        }

        public DelkaNocniSmenyPrekracuje10Hodin()
        {
        }

        public DelkaNocniSmenyPrekracuje10Hodin(DateTime timeFrom, DateTime timeTo, double minutesInHHMM)
        {
            this.setZacatek(timeFrom);
            this.setKonec(timeTo);
            this.setDoba(minutesInHHMM);

            this.getParametry().Add(bbLocParam.MinToHMShort(minutesInHHMM));
        }

        override public bbLoc get_popis() => locMessages.n_589_5A_msg_DelkaNocniSmenyPrekracuje10Hodin;

        /// <summary>
        /// 630 minutes is 10.5 hours and 660 is 11 hours. For example, 640 minutes is Stredni, only
        /// 40 minutes over the 600-minute limit.
        /// </summary>
        override public Zavaznost get_zavaznost()
        {
            if (this.getDoba() < 630)
            {
                return Zavaznost.Nizka;
            }
            if (this.getDoba() < 660)
            {
                return Zavaznost.Stredni;
            }
            return Zavaznost.Vysoka;
        }

        override public Kategorie get_kategorie() => Kategorie.PracovniDoba;
        override public string get_EU_CitaceID() => Texty.CitaceZakonikPrace();
        override public string get_EU_CitaceCLID() => Texty.Clanek9Odst3PismA();
    }

    /// <summary>
    /// Neposkytnutí přestávky v práci, směna nad 9 hodin.
    /// </summary>
    internal class NeposkytnutiPrestavkySmena9Hodin : PoruseniZakonikuPrace
    {
        /// <summary>
        /// Minutes worked as held by the break state when the violation is reported.
        /// </summary>
        private double doba;

        override public Skupina get_skupina() => Skupina.Prestavky;

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public double getDoba()
        {
            return this.doba;
        }

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public void setDoba(double value)
        {
            this.doba = value;
        }

        public NeposkytnutiPrestavkySmena9Hodin()
        {
        }

        public NeposkytnutiPrestavkySmena9Hodin(DateTime timeFrom, DateTime timeTo, double minutesInHHMM)
        {
            this.setZacatek(timeFrom);
            this.setKonec(timeTo);
            this.setDoba(minutesInHHMM);

            this.getParametry().Add(bbLocParam.MinToHMShort(minutesInHHMM));
        }

        override public bbLoc get_popis() => locMessages.n_589_5A_msg_NeposkytnutiPrestavkyVPraciSmena9Hodin;

        /// <summary>
        /// 390 minutes is 6.5 hours and 420 is 7 hours, measured against the 360-minute work limit
        /// used by the break rules. For example, 400 minutes is Stredni.
        /// </summary>
        override public Zavaznost get_zavaznost()
        {
            if (this.getDoba() < 390)
            {
                return Zavaznost.Nizka;
            }
            if (this.getDoba() < 420)
            {
                return Zavaznost.Stredni;
            }
            return Zavaznost.Vysoka;
        }

        override public Kategorie get_kategorie() => Kategorie.PracovniDoba;
        override public string get_EU_CitaceID() => Texty.CitacePrestavka9Hodin();
        override public string get_EU_CitaceCLID() => Texty.ClanekPracovniDoba();
    }

    /// <summary>
    /// Neposkytnutí přestávky v práci, směna do 9 hodin.
    /// </summary>
    internal class NeposkytnutiPrestavkySmenaPod9Hodin : PoruseniZakonikuPrace
    {
        /// <summary>
        /// Same meaning as in the nine-hour variant. Both break violations use identical severity
        /// thresholds.
        /// </summary>
        private double doba;

        override public Skupina get_skupina() => Skupina.Prestavky;

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public double getDoba()
        {
            return this.doba;
        }

        /// <summary>
        /// Doba v minutách.
        /// </summary>
        public void setDoba(double value)
        {
            this.doba = value;
        }

        public NeposkytnutiPrestavkySmenaPod9Hodin()
        {
        }

        public NeposkytnutiPrestavkySmenaPod9Hodin(DateTime timeFrom, DateTime timeTo, double minutesInHHMM)
        {
            this.setZacatek(timeFrom);
            this.setKonec(timeTo);
            this.setDoba(minutesInHHMM);

            this.getParametry().Add(bbLocParam.MinToHMShort(minutesInHHMM));
        }

        override public bbLoc get_popis() => locMessages.n_589_5A_msg_NeposkytnutiPrestavkyVPraciSmenaPod9Hodin;

        /// <summary>
        /// Thresholds match the nine-hour variant, so only the description, citations, norm name
        /// and paragraph tell the two apart.
        /// </summary>
        override public Zavaznost get_zavaznost()
        {
            if (this.getDoba() < 390)
            {
                return Zavaznost.Nizka;
            }
            if (this.getDoba() < 420)
            {
                return Zavaznost.Stredni;
            }
            return Zavaznost.Vysoka;
        }

        override public Kategorie get_kategorie() => Kategorie.PracovniDoba;
        override public string get_EU_CitaceID() => Texty.CitacePrestavkaPod9Hodin();
        override public string get_EU_CitaceCLID() => Texty.ClanekPracovniDoba();
        /// <summary>
        /// Overrides the shared norm name and paragraph from PoruseniZakonikuPrace with values
        /// specific to this violation.
        /// </summary>
        override public string get_nazevNormy() => (string)locMessages.n_589_5A_normaZakonikPrace;
        override public string get_odstavec() => Texty.OdstavecPrestavky();
    }
}
