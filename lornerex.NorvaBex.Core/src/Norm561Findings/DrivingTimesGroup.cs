/*
 * Heading entry for driving-time findings: it has no constructor arguments, fields or span, and
 * returns only the group label, ej.돛, ek.덷, and hb.뎚돘 for both 돇 and 돖. RestPeriodsGroup mirrors
 * it with its own label.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using Norm561;
using 돛;
using System.Runtime.CompilerServices;
using hb = d.hb;

namespace Norm561Findings
{
    internal class DrivingTimesGroup : Finding2017
    {
        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_grp_DobyRizeni;
        }

        [SpecialName]
        public override ej 덷()
        {
            return ej.돛;
        }

        [SpecialName]
        public override ek 돛()
        {
            return ek.덷;
        }

        [SpecialName]
        public override string 돇()
        {
            return hb.뎚돘();
        }

        [SpecialName]
        public override string 돖()
        {
            return hb.뎚돘();
        }
    }
}
