/*
 * Defines the Finding2017 subclasses for the findings listed below, each built the same way: the
 * constructor passes start to base.덷 and end to base.돎, usually hands 덷 a limit together with the
 * measured minutes, and adds the minutes as a formatted message parameter. 돛 then picks an ek
 * value from the stored minutes with fixed thresholds. 덷() returns ej.돎 for 뎔 and 덿 and ej.덷 for
 * all the others, 돇() returns the class's own name through nameof, and 돖() is d.hb.돏() in every
 * class. An instance made by a parameterless constructor keeps zero minutes, which gives ek.돎 in 뎔
 * or 뎥 but ek.돇 in 덿 or 돝.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using Norm561;
using 돛;

// The EU 561/2006 findings the evaluator 돖.Norm561_2017 reports that have no readable class in Norm561Findings;
// each follows the CZ infringement type for the same message (NorvaBex/Core/_500/OdpocinekTypes.cs):
// its limit, its parameters and its severity bands.
namespace 덳
{
    /// <summary>Daily driving extended beyond 9 hours (540 minutes); a lesser item of the driving group.</summary>
    internal class 뎔 : Finding2017
    {
        /// <summary>
        /// Set only by the three-argument constructor and read only by 돛; it holds the whole
        /// driving time, not the part over 540.
        /// </summary>
        private double minutes;

        public 뎔() { }

        public 뎔(DateTime start, DateTime end, double driving)
        {
            base.덷(start);
            base.돎(end);
            minutes = driving;
            // Passes the 540-minute limit together with the driving minutes.
            this.덷(540.0, driving);
            this.뎔().Add(bbLocParam.MinToHMShort(driving));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaRizeniProdlouzenaNad9Hodin;

        /// <summary>
        /// Each test is a strict less-than, so 560 minutes gives ek.돎, 620 gives ek.돛, and 660 or
        /// more gives ek.돇.
        /// </summary>
        public override Finding.ek 돛()
        {
            if (minutes < 600.0) return Finding.ek.돎;
            if (minutes < 660.0) return Finding.ek.돛;
            return Finding.ek.돇;
        }

        /// <summary>
        /// One of only two classes here returning ej.돎.
        /// </summary>
        public override Finding.ej 덷() => Finding.ej.돎;

        public override string 돇() => nameof(뎔);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Daily driving over the 10-hour limit (600 minutes); the second value is the rest taken alongside it.</summary>
    internal class 돤 : Finding2017
    {
        private double minutes;

        /// <summary>
        /// Read only by 돛; it never reaches the message parameters, which carry the driving minutes
        /// alone.
        /// </summary>
        private double restMinutes;

        public 돤() { }

        public 돤(DateTime start, DateTime end, double driving, double rest)
        {
            base.덷(start);
            base.돎(end);
            minutes = driving;
            restMinutes = rest;
            this.덷(600.0, driving);
            this.뎔().Add(bbLocParam.MinToHMShort(driving));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_PrekroceniDenniDobyRizeni10Hodin;

        public override Finding.ek 돛()
        {
            // The combined test comes first, so it outranks the driving-only bands: 930 driving
            // with 250 rest gives ek.돖, while 930 with 300 rest falls through and gives ek.돇.
            if (minutes >= 900.0 && restMinutes < 270.0) return Finding.ek.돖;
            if (minutes >= 720.0) return Finding.ek.돇;
            if (minutes >= 660.0) return Finding.ek.돛;
            return Finding.ek.돎;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(돤);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>A rest compensation owed that was not found in time; it carries the minutes owed.</summary>
    internal class 뎝 : Finding2017
    {
        public 뎝() { }

        /// <summary>
        /// The owed minutes go only into the message parameters; nothing is stored and 덷 gets no
        /// limit, so 돛 does not depend on them.
        /// </summary>
        public 뎝(DateTime start, DateTime end, double owed)
        {
            base.덷(start);
            base.돎(end);
            this.뎔().Add(bbLocParam.MinToHMShort(owed));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_NenalezenaNahradaOdpocinku;

        /// <summary>
        /// Always ek.돛, whatever was owed.
        /// </summary>
        public override Finding.ek 돛()
        {
            return Finding.ek.돛;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎝);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Driving in a crew day outside the crew periods; graded by its length.</summary>
    internal class 뎣 : Finding2017
    {
        public 뎣() { }

        /// <summary>
        /// Keeps no minutes and adds no message parameter; the length is worked out in 돛 when it is
        /// asked for.
        /// </summary>
        public 뎣(DateTime start, DateTime end)
        {
            base.덷(start);
            base.돎(end);
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_PorusenaOsadkaRizenim;

        public override Finding.ek 돛()
        {
            // The length is 덹() minus 뎳() in minutes. The tests are strict greater-than, so
            // exactly 30 gives ek.돎, 45 gives ek.돛, exactly 60 still gives ek.돛, and 61 gives
            // ek.돇.
            double minutes = (덹() - 뎳()).TotalMinutes;
            if (minutes > 60.0) return Finding.ek.돇;
            if (minutes > 30.0) return Finding.ek.돛;
            return Finding.ek.돎;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎣);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Daily rest under 11 hours (660 minutes); a lesser item of the rest group.</summary>
    internal class 덿 : Finding2017
    {
        private double minutes;

        public 덿() { }

        public 덿(DateTime start, DateTime end, double rest)
        {
            base.덷(start);
            base.돎(end);
            minutes = rest;
            // Passes the 660-minute limit together with the rest actually taken.
            this.덷(660.0, rest);
            this.뎔().Add(bbLocParam.MinToHMShort(rest));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaOdpocinkuPod11Hodin;

        public override Finding.ek 돛()
        {
            // These bands run the other way from the driving findings, since less rest ranks
            // higher: 630 gives ek.돎, exactly 600 gives ek.돛 because of the strict greater-than,
            // and 510 or less gives ek.돇.
            if (minutes > 600.0) return Finding.ek.돎;
            if (minutes > 510.0) return Finding.ek.돛;
            return Finding.ek.돇;
        }

        /// <summary>
        /// Returns ej.돎, as 뎔 does.
        /// </summary>
        public override Finding.ej 덷() => Finding.ej.돎;

        public override string 돇() => nameof(덿);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>No daily rest within 25 hours on a day that uses an extension: the duty ran past 17 hours (1020 minutes).</summary>
    internal class 뎇 : Finding2017
    {
        public 뎇() { }

        public 뎇(DateTime start, DateTime end, double duty)
        {
            base.덷(start);
            base.돎(end);
            // Unlike the findings that pass the measured value, the second argument is the excess
            // over 1020 minutes: a 1100-minute duty passes 80.
            this.덷(1020.0, duty - 1020.0);
            // Formatted with MinToDHM, as in 뎫 and 돌, while the other findings use MinToHMShort.
            this.뎔().Add(bbLocParam.MinToDHM(duty));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_NenalezenDenniOdpocinek25;

        public override Finding.ek 돛()
        {
            // A fixed ek.돖 that the length of the duty does not change; 뎫 and 돌 do the same.
            return Finding.ek.돖;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎇);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>No daily rest within 24 hours: the duty ran past 17 hours (1020 minutes).</summary>
    internal class 뎫 : Finding2017
    {
        public 뎫() { }

        public 뎫(DateTime start, DateTime end, double duty)
        {
            base.덷(start);
            base.돎(end);
            // Uses the same 1020-minute base and excess rule as 뎇; only the message differs.
            this.덷(1020.0, duty - 1020.0);
            this.뎔().Add(bbLocParam.MinToDHM(duty));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_NenalezenDenniOdpocinek24;

        public override Finding.ek 돛()
        {
            return Finding.ek.돖;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎫);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>No daily rest within 30 hours in a crew day: the duty ran past 23 hours (1380 minutes).</summary>
    internal class 돌 : Finding2017
    {
        public 돌() { }

        public 돌(DateTime start, DateTime end, double duty)
        {
            base.덷(start);
            base.돎(end);
            // The base here is 1380 minutes, so a 1500-minute duty passes 120.
            this.덷(1380.0, duty - 1380.0);
            this.뎔().Add(bbLocParam.MinToDHM(duty));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_NenalezenDenniOdpocinek30;

        public override Finding.ek 돛()
        {
            return Finding.ek.돖;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(돌);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Rest within 25 hours under 9 hours (540 minutes) on a day that uses an extension.</summary>
    internal class 돝 : Finding2017
    {
        private double minutes;

        public 돝() { }

        public 돝(DateTime start, DateTime end, double rest)
        {
            base.덷(start);
            base.돎(end);
            minutes = rest;
            // Passes the 540-minute limit together with the rest found.
            this.덷(540.0, rest);
            this.뎔().Add(bbLocParam.MinToHMShort(rest));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaOdpocinkuVPrubehu25Pod9Hodin;

        public override Finding.ek 돛()
        {
            // 400 minutes gives ek.돇, 450 gives ek.돛, and 480 or more gives ek.돎; 뎨 and 돣 use the
            // same steps.
            if (minutes < 420.0) return Finding.ek.돇;
            if (minutes < 480.0) return Finding.ek.돛;
            return Finding.ek.돎;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(돝);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Rest within 24 hours under 9 hours (540 minutes).</summary>
    internal class 뎨 : Finding2017
    {
        private double minutes;

        public 뎨() { }

        public 뎨(DateTime start, DateTime end, double rest)
        {
            base.덷(start);
            base.돎(end);
            minutes = rest;
            // Same 540 limit and steps as 돝, with its own message.
            this.덷(540.0, rest);
            this.뎔().Add(bbLocParam.MinToHMShort(rest));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaOdpocinkuVPrubehu24Pod9Hodin;

        public override Finding.ek 돛()
        {
            if (minutes < 420.0) return Finding.ek.돇;
            if (minutes < 480.0) return Finding.ek.돛;
            return Finding.ek.돎;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎨);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Rest within 30 hours of a crew day under 9 hours (540 minutes).</summary>
    internal class 돣 : Finding2017
    {
        private double minutes;

        public 돣() { }

        public 돣(DateTime start, DateTime end, double rest)
        {
            base.덷(start);
            base.돎(end);
            minutes = rest;
            // Same 540 limit and steps as 돝 and 뎨, with the crew-day message.
            this.덷(540.0, rest);
            this.뎔().Add(bbLocParam.MinToHMShort(rest));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaOdpocinku30Pod9Hodin;

        public override Finding.ek 돛()
        {
            if (minutes < 420.0) return Finding.ek.돇;
            if (minutes < 480.0) return Finding.ek.돛;
            return Finding.ek.돎;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(돣);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Rest within 25 hours under 11 hours (660 minutes) after the three reduced rests allowed; it carries those reduced rests.</summary>
    internal class 뎧 : Finding2017
    {
        private double minutes;

        public 뎧() { }

        public 뎧(DateTime start, DateTime end, double rest, List<Finding> reduced)
        {
            base.덷(start);
            base.돎(end);
            minutes = rest;
            // The reduced findings passed in are appended to ckx before the limit and the
            // parameter are set.
            ckx.AddRange(reduced);
            this.덷(660.0, rest);
            this.뎔().Add(bbLocParam.MinToHMShort(rest));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaOdpocinkuVPrubehu25Pod11Hodin;

        public override Finding.ek 돛()
        {
            // The steps for the 660 limit sit at 510 and 600: 500 gives ek.돇, 550 gives ek.돛, and
            // 620 gives ek.돎.
            if (minutes < 510.0) return Finding.ek.돇;
            if (minutes < 600.0) return Finding.ek.돛;
            return Finding.ek.돎;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎧);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Rest within 24 hours under 11 hours (660 minutes) after the three reduced rests allowed; it carries those reduced rests.</summary>
    internal class 뎹 : Finding2017
    {
        private double minutes;

        public 뎹() { }

        public 뎹(DateTime start, DateTime end, double rest, List<Finding> reduced)
        {
            base.덷(start);
            base.돎(end);
            minutes = rest;
            // Built the same way as 뎧, with the 24-hour message in place of the 25-hour one.
            ckx.AddRange(reduced);
            this.덷(660.0, rest);
            this.뎔().Add(bbLocParam.MinToHMShort(rest));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaOdpocinkuVPrubehu24Pod11Hodin;

        public override Finding.ek 돛()
        {
            if (minutes < 510.0) return Finding.ek.돇;
            if (minutes < 600.0) return Finding.ek.돛;
            return Finding.ek.돎;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎹);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>A split daily rest too short: the first part needs 3 hours (180 minutes) and the second 9 hours (540 minutes).</summary>
    internal class 뎵 : Finding2017
    {
        /// <summary>
        /// Only the second part is stored; the first part reaches only the message parameters, so
        /// it never affects 돛.
        /// </summary>
        private double secondMinutes;

        public 뎵() { }

        public 뎵(DateTime start, DateTime end, double first, double second)
        {
            base.덷(start);
            base.돎(end);
            secondMinutes = second;
            // The limit goes in with the second part, and the parameters follow in order first
            // then second, so 150 and 500 minutes show in that order.
            this.덷(540.0, second);
            this.뎔().Add(bbLocParam.MinToHMShort(first));
            this.뎔().Add(bbLocParam.MinToHMShort(second));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaOdpocinkuDelenaNedostatecna;

        public override Finding.ek 돛()
        {
            // Only the second part is graded: 450 gives ek.돛, and 500 gives ek.돎 whatever the
            // first part was.
            if (secondMinutes < 420.0) return Finding.ek.돇;
            if (secondMinutes < 480.0) return Finding.ek.돛;
            return Finding.ek.돎;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎵);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Weekly driving over 56 hours (3360 minutes).</summary>
    internal class 뎥 : Finding2017
    {
        private double minutes;

        public 뎥() { }

        public 뎥(DateTime start, DateTime end, double driving)
        {
            base.덷(start);
            base.돎(end);
            minutes = driving;
            // Passes the 3360-minute limit together with the weekly driving.
            this.덷(3360.0, driving);
            this.뎔().Add(bbLocParam.MinToHMShort(driving));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaRizeniVTydnuViceNez56Hodin;

        public override Finding.ek 돛()
        {
            // Checked from the top down, so the highest band met wins: 4300 gives ek.돖, 4000 gives
            // ek.돇, 3700 gives ek.돛, and 3400 gives ek.돎.
            if (minutes >= 4200.0) return Finding.ek.돖;
            if (minutes >= 3900.0) return Finding.ek.돇;
            if (minutes >= 3600.0) return Finding.ek.돛;
            return Finding.ek.돎;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎥);

        public override string 돖() => d.hb.돏();
    }

    /// <summary>Driving in two consecutive weeks over 90 hours (5400 minutes).</summary>
    internal class 뎘 : Finding2017
    {
        private double minutes;

        public 뎘() { }

        public 뎘(DateTime start, DateTime end, double driving)
        {
            base.덷(start);
            base.돎(end);
            minutes = driving;
            // Passes the 5400-minute limit together with the two-week driving.
            this.덷(5400.0, driving);
            this.뎔().Add(bbLocParam.MinToHMShort(driving));
        }

        public override bbLoc 덳() => locMessages.n_561_2017_msg_DobaRizeniVeDvouTydnechViceNez90Hodin;

        public override Finding.ek 돛()
        {
            // Checked from the bottom up with strict less-than: 5900 gives ek.돎, 6100 gives ek.돛,
            // 6500 gives ek.돇, and 6750 or more gives ek.돖.
            if (minutes < 6000.0) return Finding.ek.돎;
            if (minutes < 6300.0) return Finding.ek.돛;
            if (minutes < 6750.0) return Finding.ek.돇;
            return Finding.ek.돖;
        }

        public override Finding.ej 덷() => Finding.ej.덷;

        public override string 돇() => nameof(뎘);

        public override string 돖() => d.hb.돏();
    }
}
