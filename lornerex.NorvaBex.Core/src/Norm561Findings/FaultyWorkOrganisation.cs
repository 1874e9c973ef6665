/*
 * Declares a reported 2017 finding whose overrides each return a fixed value: the message
 * locMessages.n_561_2017_msg_ChybnaOrganizacePouceni, ek.돇, ej.돇, and two strings from hb. Unlike
 * DriverAge, it returns ek.돇 rather than ek.돛.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using Norm561;
using 돛;
using System.Runtime.CompilerServices;
using hb = d.hb;

namespace Norm561Findings
{
    /// <summary>
    /// Faulty work organisation or instruction; fixed severity, no parameters.
    /// </summary>
    [ReportedFinding]
    internal class FaultyWorkOrganisation : Finding2017
    {
        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_ChybnaOrganizacePouceni;
        }

        [SpecialName]
        public override ek 돛()
        {
            return ek.돇;
        }

        [SpecialName]
        public override ej 덷()
        {
            return ej.돇;
        }

        /// <summary>
        /// The two string overrides use different hb members, 뎚돟 and 뎡뎦. WageLinkedToDistance also
        /// returns 뎚돟 from 돇.
        /// </summary>
        [SpecialName]
        public override string 돇()
        {
            return hb.뎚돟();
        }

        [SpecialName]
        public override string 돖()
        {
            return hb.뎡뎦();
        }
    }
}
