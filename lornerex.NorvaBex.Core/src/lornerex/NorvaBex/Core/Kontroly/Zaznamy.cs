/*
 * Holds the records that norms are checked on: activities with a start, an end, an origin and a
 * rest flag, plain spans, and lists of each. SeznamCinnosti collects change points through Pridej,
 * and Dokonci then sorts them and closes each open one. After that, SoucetMinut clips each
 * activity to a window and adds up its minutes. SeznamIntervalu sums, sorts, trims and clips
 * spans, and its clipped list can feed the second SoucetMinut overload. Dokonci must run before
 * summing, because an open change point ends at DateTime.MinValue and so adds nothing.
 */
using System;
using System.Collections.Generic;

namespace lornerex.NorvaBex.Core.Data
{
    /// <summary>Záznam: one record a norm is checked on.</summary>
    public abstract class Zaznam
    {
    }

    /// <summary>Záznam činnosti: an activity (činnost) from zacatek to konec, in minutes.</summary>
    public class ZaznamCinnosti : Zaznam
    {
        private DateTime zacatek;
        private DateTime konec;
        /// <summary>
        /// Starts equal to zacatek and changes only through setPuvod; Dokonci neither reads nor
        /// moves it.
        /// </summary>
        private DateTime puvod;
        private string cinnost;
        private bool odpocinek;

        public ZaznamCinnosti(DateTime zacatek, DateTime konec, string cinnost, bool odpocinek)
        {
            this.zacatek = zacatek;
            this.konec = konec;
            this.puvod = zacatek;
            this.cinnost = cinnost;
            this.odpocinek = odpocinek;
        }

        public DateTime getZacatek() => zacatek;
        public DateTime getKonec() => konec;
        public void setKonec(DateTime value) => konec = value;
        public DateTime getPuvod() => puvod;
        public void setPuvod(DateTime value) => puvod = value;
        public string getCinnost() => cinnost;
        public bool jeOdpocinek() => odpocinek;
        /// <summary>
        /// Before Dokonci, an open change point has konec at DateTime.MinValue, so this gives a
        /// large negative length.
        /// </summary>
        public double getDelka() => (konec - zacatek).TotalMinutes;
    }

    /// <summary>Interval: a span from zacatek to konec; minimum is the least it may be cut to.</summary>
    public class Interval
    {
        public DateTime zacatek;
        public DateTime konec;
        /// <summary>
        /// Stays 0 until setMinimum is called.
        /// </summary>
        private double minimum;

        public Interval(DateTime zacatek, DateTime konec)
        {
            this.zacatek = zacatek;
            this.konec = konec;
        }

        public double getDelka() => (konec - zacatek).TotalMinutes;
        public double getMinimum() => minimum;
        public void setMinimum(double value) => minimum = value;
    }

    /// <summary>Seznam intervalů: a list of spans.</summary>
    public class SeznamIntervalu
    {
        private readonly List<Interval> polozky = new List<Interval>();

        public List<Interval> Polozky() => polozky;

        public void Pridej(Interval item) => polozky.Add(item);

        public double Soucet()
        {
            double sum = 0d;
            foreach (Interval item in polozky)
            {
                sum += item.getDelka();
            }
            return sum;
        }

        /// <summary>Sorts by start (podleCasu) or else longest first.</summary>
        public void Serad(bool podleCasu)
        {
            if (podleCasu)
            {
                polozky.Sort((a, b) => a.zacatek.CompareTo(b.zacatek));
            }
            else
            {
                // Sorts in descending order of length; List.Sort is not stable, so spans of equal
                // length may swap places.
                polozky.Sort((a, b) => b.getDelka().CompareTo(a.getDelka()));
            }
        }

        /// <summary>Keeps the first pocet spans.</summary>
        public void Ponech(int pocet)
        {
            // With 5 spans and pocet 3, this removes indices 3 and 4; Ponech(0) empties the list,
            // and a pocet at or above Count leaves it unchanged.
            if (polozky.Count > pocet)
            {
                polozky.RemoveRange(pocet, polozky.Count - pocet);
            }
        }

        /// <summary>The parts of the spans that fall inside od..doCasu.</summary>
        public SeznamIntervalu Vyber(DateTime od, DateTime doCasu)
        {
            SeznamIntervalu list = new SeznamIntervalu();
            foreach (Interval item in polozky)
            {
                // Clips to the window: the span 08:00–12:00 within 10:00–18:00 gives 10:00–12:00,
                // while spans outside the window or only touching it fail e > s and are dropped.
                DateTime s = item.zacatek > od ? item.zacatek : od;
                DateTime e = item.konec < doCasu ? item.konec : doCasu;
                if (e > s)
                {
                    list.Pridej(new Interval(s, e));
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Seznam činností: the activities of a result in time order. Pridej appends a change point
    /// whose end Dokonci sets from the start of the next one.
    /// </summary>
    public class SeznamCinnosti
    {
        private readonly List<ZaznamCinnosti> polozky = new List<ZaznamCinnosti>();

        public List<ZaznamCinnosti> Polozky() => polozky;

        public void Clear() => polozky.Clear();

        public void Pridej(ZaznamCinnosti zaznam) => polozky.Add(zaznam);

        public void Pridej(DateTime zacatek, DateTime puvod, string cinnost, bool odpocinek)
        {
            // A konec of DateTime.MinValue lies below any real start, which is what marks the
            // record as open for Dokonci.
            ZaznamCinnosti zaznam = new ZaznamCinnosti(zacatek, DateTime.MinValue, cinnost, odpocinek);
            zaznam.setPuvod(puvod);
            polozky.Add(zaznam);
        }

        /// <summary>Sorts, closes open change points and, with sloucit, joins neighbours of one activity.</summary>
        public void Dokonci(bool sloucit)
        {
            // The sort has to come first so that i + 1 is the following change point in time.
            polozky.Sort((a, b) => a.getZacatek().CompareTo(b.getZacatek()));
            for (int i = 0; i < polozky.Count; i++)
            {
                if (polozky[i].getKonec() < polozky[i].getZacatek())
                {
                    // Open starts at 06:00, 09:00 and 11:30 become 06:00–09:00, 09:00–11:30 and
                    // 11:30–11:30, so the last open record gets zero length.
                    polozky[i].setKonec(i + 1 < polozky.Count ? polozky[i + 1].getZacatek() : polozky[i].getZacatek());
                }
            }
            if (sloucit)
            {
                // Walking backwards keeps RemoveAt(i) from shifting records not yet visited, and
                // it lets chains fold together: A 06–08, A 08–09, A 09–10 becomes A 06–10.
                for (int i = polozky.Count - 1; i > 0; i--)
                {
                    if (polozky[i - 1].getCinnost() == polozky[i].getCinnost() && polozky[i - 1].getKonec() >= polozky[i].getZacatek())
                    {
                        // Extends the earlier record only when the later one ends later, so a
                        // record lying inside another never shortens it.
                        if (polozky[i].getKonec() > polozky[i - 1].getKonec())
                        {
                            polozky[i - 1].setKonec(polozky[i].getKonec());
                        }
                        polozky.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Minutes of the named activities inside od..doCasu; the separating activity is never
        /// counted.
        /// </summary>
        public double SoucetMinut(DateTime od, DateTime doCasu, string[] cinnosti, string oddelovac)
        {
            double sum = 0d;
            foreach (ZaznamCinnosti item in polozky)
            {
                // The separator is skipped even when cinnosti lists it.
                if (item.getCinnost() == oddelovac || Array.IndexOf(cinnosti, item.getCinnost()) < 0)
                {
                    continue;
                }
                DateTime s = item.getZacatek() > od ? item.getZacatek() : od;
                DateTime e = item.getKonec() < doCasu ? item.getKonec() : doCasu;
                if (e > s)
                {
                    sum += (e - s).TotalMinutes;
                }
            }
            return sum;
        }

        public double SoucetMinut(SeznamIntervalu useky, string[] cinnosti, string oddelovac)
        {
            double sum = 0d;
            foreach (Interval item in useky.Polozky())
            {
                // Each span is summed on its own, so minutes inside two overlapping spans count
                // twice.
                sum += SoucetMinut(item.zacatek, item.konec, cinnosti, oddelovac);
            }
            return sum;
        }
    }
}
