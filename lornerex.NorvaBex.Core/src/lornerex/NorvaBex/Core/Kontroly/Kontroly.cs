/*
 * Runs norms over a context's activity records and gathers what each one finds.
 * NormaBase.Kontroluj adds a VysledekNormy to the context and copies the activities in. It then
 * derives the period, the weeks starting on Monday and the night spans, and lets the subclass
 * build shifts (Zavada). After that it calls the day check per shift, the week check per week, the
 * period checks and a final hook, and overrides add violations to the result. NormaPrestavek
 * splits one shift's records into runs of work ended by breaks, recording break events.
 * PrumerPracovniDoby scans sliding runs of weeks for averages over a limit.
 */
using System;
using System.Collections.Generic;
using lornerex.App.Localization;
using lornerex.NorvaBex.Core.Data;
using lornerex.NorvaBex.Core.Normy;
using lornerex.NorvaBex.Core.Poruseni;

namespace lornerex.NorvaBex.Core.Kontroly
{
    /// <summary>Kontext kontroly: the records being checked and the result of each norm run on them.</summary>
    public class KontextKontroly
    {
        /// <summary>
        /// Filled by the caller before any norm runs; NormaBase.pripravData reads only its
        /// ZaznamCinnosti entries.
        /// </summary>
        public List<Zaznam> zaznamy = new List<Zaznam>();
        private readonly List<VysledekNormy> vysledky = new List<VysledekNormy>();

        /// <summary>
        /// Returns the live list. Each NormaBase.Kontroluj appends its result before checking, so
        /// results stay in run order.
        /// </summary>
        public List<VysledekNormy> Vysledky() => vysledky;
    }

    /// <summary>Událost: a break event; resolved (vyřešená) when the break was valid.</summary>
    public class Udalost
    {
        public DateTime zacatek;
        public DateTime konec;
        private bool vyresena;

        public Udalost(DateTime zacatek, DateTime konec, bool vyresena)
        {
            this.zacatek = zacatek;
            this.konec = konec;
            this.vyresena = vyresena;
        }

        public bool jeVyresena() => vyresena;
    }

    public class SeznamUdalosti
    {
        private readonly List<Udalost> seznam = new List<Udalost>();

        /// <summary>
        /// The live list, which NormaPrestavek.Kontroluj appends to.
        /// </summary>
        public List<Udalost> Seznam() => seznam;
    }

    /// <summary>Závada: a shift a norm checks day by day, from its start to its end.</summary>
    public class Zavada
    {
        private readonly VysledekNormy vysledek;
        private readonly DateTime zacatek;
        private DateTime konec;
        private bool potvrzeno;

        public Zavada(VysledekNormy vysledek, DateTime zacatek)
        {
            this.vysledek = vysledek;
            this.zacatek = zacatek;
            // The end starts equal to the start until setKonec widens it.
            this.konec = zacatek;
        }

        public DateTime getZacatek() => zacatek;
        public DateTime getKonec() => konec;
        public void setKonec(DateTime value) => konec = value;
        public bool getPotvrzeno() => potvrzeno;
        public void setPotvrzeno(bool value) => potvrzeno = value;
    }

    /// <summary>Týdenní úsek: a calendar week, Monday 00:00 to the next Monday.</summary>
    public class TydenniUsek
    {
        private readonly DateTime zacatek;

        public TydenniUsek(DateTime zacatek)
        {
            this.zacatek = zacatek;
        }

        public DateTime getZacatek() => zacatek;
        /// <summary>
        /// Always seven days after the start, so the consecutive weeks made by NormaBase.Kontroluj
        /// meet without gaps.
        /// </summary>
        public DateTime getKonec() => zacatek.AddDays(7d);
    }

    /// <summary>Období: the whole span of the checked activities.</summary>
    public class Obdobi
    {
        private readonly DateTime zacatek;
        private readonly DateTime konec;

        public Obdobi(DateTime zacatek, DateTime konec)
        {
            this.zacatek = zacatek;
            this.konec = konec;
        }

        public DateTime getZacatek() => zacatek;
        public DateTime getKonec() => konec;
    }

    /// <summary>Výsledek normy: what one norm builds and finds on the records.</summary>
    public class VysledekNormy
    {
        private readonly NormaBase norma;
        private readonly SeznamCinnosti cinnosti = new SeznamCinnosti();
        private readonly List<Zavada> zavady = new List<Zavada>();
        private readonly SeznamUdalosti udalosti = new SeznamUdalosti();
        private readonly SeznamIntervalu nocniUseky = new SeznamIntervalu();
        private readonly List<TydenniUsek> tydny = new List<TydenniUsek>();
        private readonly List<Obdobi> obdobi = new List<Obdobi>();
        private readonly List<PoruseniBase> poruseni = new List<PoruseniBase>();

        public VysledekNormy(NormaBase norma)
        {
            this.norma = norma;
        }

        public NormaBase Norma() => norma;
        /// <summary>
        /// Every getter hands out the live collection, so the steps of NormaBase.Kontroluj fill the
        /// same objects the caller reads afterwards.
        /// </summary>
        public SeznamCinnosti Cinnosti() => cinnosti;
        public List<Zavada> Zavady() => zavady;
        public SeznamUdalosti Udalosti() => udalosti;
        public SeznamIntervalu NocniUseky() => nocniUseky;
        public List<TydenniUsek> Tydny() => tydny;
        public List<Obdobi> Obdobi() => obdobi;
        public List<PoruseniBase> Poruseni() => poruseni;
    }

    /// <summary>Stav práce: the run of work since the last valid break.</summary>
    public class StavPrace
    {
        private double odpracovano;
        private Zaznam prvniZaznam;
        private Zaznam posledniZaznam;
        /// <summary>
        /// Starts as an empty interval at DateTime.MinValue until a break is added.
        /// </summary>
        private Interval posledniPrestavka = new Interval(DateTime.MinValue, DateTime.MinValue);
        private readonly SeznamIntervalu prestavky = new SeznamIntervalu();

        public double getOdpracovano() => odpracovano;
        public void setOdpracovano(double value) => odpracovano = value;
        public Zaznam getPrvniZaznam() => prvniZaznam;
        public Zaznam getPosledniZaznam() => posledniZaznam;
        public Interval getPosledniPrestavka() => posledniPrestavka;
        public SeznamIntervalu getPrestavky() => prestavky;

        public void pridejZaznam(Zaznam zaznam)
        {
            // Only the first record of the run becomes prvniZaznam, while every record in turn
            // becomes posledniZaznam.
            prvniZaznam ??= zaznam;
            posledniZaznam = zaznam;
        }

        public void pridejPrestavku(Interval prestavka)
        {
            prestavky.Pridej(prestavka);
            posledniPrestavka = prestavka;
        }
    }

    /// <summary>
    /// Norma přestávek: walks a shift's activities in runs of work and checks that each run is
    /// ended by a valid break; the rule comes from the overrides.
    /// </summary>
    public abstract class NormaPrestavek
    {
        /// <summary>
        /// posledni is passed through unchanged from Kontroluj.
        /// </summary>
        protected abstract bool jePrestavka(string cinnost, bool posledni);
        protected abstract double zapocitejPraci(VysledekNormy vysledek, StavPrace stav, Zaznam zaznam, out bool prekroceno);
        protected abstract double vyhodnotPrestavku(StavPrace stav, double delkaPrestavky, bool konecSmeny, out bool splneno, out bool konec);
        protected abstract void upravPrestavky(SeznamIntervalu prestavky);
        protected abstract void nahlasPoruseni(KontextKontroly kontext, NormaBase norma, VysledekNormy vysledek, StavPrace stav);

        public void Kontroluj(KontextKontroly kontext, NormaBase norma, VysledekNormy vysledek, SeznamUdalosti udalosti, Zavada zavada, bool posledni)
        {
            StavPrace stav = new StavPrace();
            // Records are taken in list order, and the state carries from one record to the next,
            // so that order decides the runs.
            foreach (ZaznamCinnosti zaznam in vysledek.Cinnosti().Polozky())
            {
                // Records wholly outside the shift are skipped, and touching counts as outside: a
                // record ending exactly at the shift's start is skipped.
                if (zaznam.getKonec() <= zavada.getZacatek() || zaznam.getZacatek() >= zavada.getKonec())
                {
                    continue;
                }
                // Breaks are added to the run as well, so a run's first record can be a break.
                stav.pridejZaznam(zaznam);
                if (jePrestavka(zaznam.getCinnost(), posledni))
                {
                    // The break ends the shift when it reaches or passes the shift's end.
                    bool konecSmeny = zaznam.getKonec() >= zavada.getKonec();
                    double zapocteno = vyhodnotPrestavku(stav, zaznam.getDelka(), konecSmeny, out bool splneno, out bool konec);
                    if (zapocteno > 0d)
                    {
                        // The credited part is recorded from the break's start, capped at the
                        // break's length. A 45-minute break credited 30 minutes gives start to
                        // start+30; a credit of 60 gives the whole 45.
                        stav.pridejPrestavku(new Interval(zaznam.getZacatek(), zaznam.getZacatek().AddMinutes(Math.Min(zapocteno, zaznam.getDelka()))));
                    }
                    if (splneno)
                    {
                        // The override may adjust the listed breaks before each one becomes a
                        // resolved event.
                        upravPrestavky(stav.getPrestavky());
                        foreach (Interval item in stav.getPrestavky().Polozky())
                        {
                            udalosti.Seznam().Add(new Udalost(item.zacatek, item.konec, true));
                        }
                    }
                    if (splneno || konec)
                    {
                        // A met or ending break starts a fresh run with no work, no breaks and no
                        // first record.
                        stav = new StavPrace();
                    }
                    // A break never adds worked time.
                    continue;
                }
                // The override returns the minutes to add and reports whether the run is now over
                // its limit.
                stav.setOdpracovano(stav.getOdpracovano() + zapocitejPraci(vysledek, stav, zaznam, out bool prekroceno));
                if (prekroceno)
                {
                    nahlasPoruseni(kontext, norma, vysledek, stav);
                    // The unresolved event runs from the start of the run's first record to the
                    // end of this one. The cast holds because only ZaznamCinnosti records are
                    // added to the state.
                    udalosti.Seznam().Add(new Udalost(((ZaznamCinnosti)stav.getPrvniZaznam()).getZacatek(), zaznam.getKonec(), false));
                    // After a violation, counting starts again from zero at the next record.
                    stav = new StavPrace();
                }
            }
        }
    }

    public static class PrumerPracovniDoby
    {
        /// <summary>
        /// Each run of pocetTydnu consecutive weeks whose weekly average of the named activities is
        /// over the limit, with that average.
        /// </summary>
        public static IEnumerable<(DateTime, DateTime, double)> NajdiPrekroceni(VysledekNormy vysledek, int pocetTydnu, double limit, string[] cinnosti)
        {
            List<TydenniUsek> tydny = vysledek.Tydny();
            // Windows of pocetTydnu consecutive weeks slide by one week: 5 weeks with pocetTydnu 2
            // give 4 windows, and fewer weeks than pocetTydnu give none.
            for (int i = 0; i + pocetTydnu <= tydny.Count; i++)
            {
                DateTime od = tydny[i].getZacatek();
                DateTime doCasu = tydny[i + pocetTydnu - 1].getKonec();
                // Sums the named activities' minutes over the window and divides by the number of
                // weeks: 5400 minutes over 2 weeks averages 2700.
                double prumer = vysledek.Cinnosti().SoucetMinut(od, doCasu, cinnosti, null) / pocetTydnu;
                // The test is strictly greater, so an average equal to the limit is not returned.
                if (prumer > limit)
                {
                    yield return (od, doCasu, prumer);
                }
            }
        }
    }
}

namespace lornerex.NorvaBex.Core.Normy
{
    using lornerex.NorvaBex.Core.Kontroly;

    /// <summary>Typ normy: the kind of regulation a norm applies.</summary>
    public abstract class TypNormy
    {
    }

    public class TypNormyZakonikPrace : TypNormy
    {
    }

    public class TypNormyEU561 : TypNormy
    {
    }

    /// <summary>
    /// Base of a norm. Kontroluj prepares the activities, weeks and night spans, makes the shifts
    /// (závady), then checks each shift, each week and the whole record.
    /// </summary>
    public abstract class NormaBase
    {
        public abstract string getKod();
        public abstract string getNazev();
        public abstract bool jeAktivni();
        public abstract string getNazevNormy();
        public abstract TypNormy getTypNormy();

        public VysledekNormy Kontroluj(KontextKontroly kontext)
        {
            VysledekNormy vysledek = new VysledekNormy(this);
            // The result is added to the context before any step runs, so it is listed even if a
            // later step throws.
            kontext.Vysledky().Add(vysledek);
            // Activities are copied first because every span derived below is read from them.
            pripravData(kontext, vysledek);
            List<ZaznamCinnosti> cinnosti = vysledek.Cinnosti().Polozky();
            // With no activities there is no period, week or night, but shifts are still built and
            // checked.
            if (cinnosti.Count > 0)
            {
                // The period runs from the first record's start to the last record's end, so it
                // relies on the list being in time order.
                DateTime zacatek = cinnosti[0].getZacatek();
                DateTime konec = cinnosti[cinnosti.Count - 1].getKonec();
                vysledek.Obdobi().Add(new Obdobi(zacatek, konec));
                // Steps back to Monday 00:00. DayOfWeek counts Sunday as 0, so (d+6)%7 is the
                // number of days since Monday: Wednesday (3) goes back 2 days and Sunday (0) goes
                // back 6.
                DateTime tyden = zacatek.Date.AddDays(-(((int)zacatek.DayOfWeek + 6) % 7));
                // Weeks are added while they start before the period's end, so a period ending
                // exactly at Monday 00:00 adds no week starting then.
                for (; tyden < konec; tyden = tyden.AddDays(7d))
                {
                    vysledek.Tydny().Add(new TydenniUsek(tyden));
                }
                // Days run from the first day through the day after the last end's day, so a night
                // beginning on that following day is counted too. Activities from Monday to
                // Wednesday ask for the nights of Monday through Thursday.
                for (DateTime den = zacatek.Date; den <= konec.Date.AddDays(1d); den = den.AddDays(1d))
                {
                    if (nocniObdobi(den, out DateTime od, out DateTime doCasu))
                    {
                        vysledek.NocniUseky().Pridej(new Interval(od, doCasu));
                    }
                }
            }
            // Shifts are built only once activities, weeks and nights exist, so the override can
            // use them.
            vytvorZavady(kontext, vysledek);
            foreach (Zavada zavada in vysledek.Zavady())
            {
                kontrolujDen(kontext, vysledek, zavada);
            }
            foreach (TydenniUsek tyden in vysledek.Tydny())
            {
                kontrolujTyden(kontext, vysledek, tyden);
            }
            // Period checks and the final hook run after all day and week checks.
            kontrolujCelkove(kontext, vysledek);
            poKontrole(kontext, vysledek);
            return vysledek;
        }

        /// <summary>Copies the context's activity records into the result.</summary>
        protected virtual void pripravData(KontextKontroly kontext, VysledekNormy vysledek)
        {
            // Cleared first so that a second call doesn't add the records twice.
            vysledek.Cinnosti().Clear();
            foreach (Zaznam zaznam in kontext.zaznamy)
            {
                if (zaznam is ZaznamCinnosti cinnost)
                {
                    vysledek.Cinnosti().Pridej(cinnost);
                }
            }
            // Called once, after all records are in.
            vysledek.Cinnosti().Dokonci(false);
        }

        public virtual void vytvorZavady(KontextKontroly kontext, VysledekNormy vysledek)
        {
        }

        /// <summary>The night belonging to day den; false when the norm has no night rule.</summary>
        protected virtual bool nocniObdobi(DateTime den, out DateTime od, out DateTime doCasu)
        {
            // Out parameters must be set even when there is no night.
            od = den;
            doCasu = den;
            return false;
        }

        public virtual void kontrolujDen(KontextKontroly kontext, VysledekNormy vysledek, Zavada zavada)
        {
        }

        public virtual void kontrolujTyden(KontextKontroly kontext, VysledekNormy vysledek, TydenniUsek tyden)
        {
        }

        public virtual void kontrolujObdobi(KontextKontroly kontext, VysledekNormy vysledek, Obdobi obdobi)
        {
        }

        /// <summary>Checks each period of the record.</summary>
        public virtual void kontrolujCelkove(KontextKontroly kontext, VysledekNormy vysledek)
        {
            // Kontroluj adds at most one period, so this calls kontrolujObdobi at most once unless
            // an override adds more periods.
            foreach (Obdobi obdobi in vysledek.Obdobi())
            {
                kontrolujObdobi(kontext, vysledek, obdobi);
            }
        }

        public virtual void poKontrole(KontextKontroly kontext, VysledekNormy vysledek)
        {
        }

        public void pridejPoruseni(KontextKontroly kontext, VysledekNormy vysledek, PoruseniBase poruseni)
        {
            // Violations are kept in the order they are added.
            vysledek.Poruseni().Add(poruseni);
        }
    }
}

namespace lornerex.NorvaBex.Core.Poruseni
{
    public enum Zavaznost { Nizka, Stredni, Vysoka }

    public enum Kategorie { PracovniDoba, Zaznamy }

    public enum Skupina { DelkaSmeny, NocniSmena, Prestavky, TydenniPracovniDoba }

    /// <summary>Marks a violation type as registered (offered by the checks).</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class RegistrovanePoruseniAttribute : Attribute
    {
    }

    /// <summary>Porušení: a violation found by a norm, from zacatek to konec.</summary>
    public abstract class PoruseniBase
    {
        private DateTime zacatek;
        private DateTime konec;
        private readonly List<bbLocParam> parametry = new List<bbLocParam>();

        public DateTime getZacatek() => zacatek;
        public void setZacatek(DateTime value) => zacatek = value;
        public DateTime getKonec() => konec;
        public void setKonec(DateTime value) => konec = value;
        public List<bbLocParam> getParametry() => parametry;

        public abstract bbLoc get_popis();
        public abstract Zavaznost get_zavaznost();
        public abstract Kategorie get_kategorie();
        public abstract string get_EU_CitaceID();
        public abstract string get_EU_CitaceCLID();
        /// <summary>
        /// Without an override the group is the enum's first value, DelkaSmeny.
        /// </summary>
        public virtual Skupina get_skupina() => default;
        public virtual string get_nazevNormy() => null;
        public virtual string get_odstavec() => null;
        /// <summary>
        /// DateTime.MinValue when no start of validity is given.
        /// </summary>
        public virtual DateTime get_platnostOd() => DateTime.MinValue;
    }

    /// <summary>A single violation of the records rules (jednotlivé porušení norem).</summary>
    public abstract class jednotlivePoruseniNorem_0 : PoruseniBase
    {
    }
}
