/*
 * Abstract base shared by the finding classes here, supplying the locMessages norm label, an
 * hb-supplied string and one DateTime to every subclass that doesn't override them.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using 돛;
using System;
using System.Runtime.CompilerServices;
using hb = d.hb;

namespace Norm561
{
    internal abstract class Finding2017 : Finding
    {
        [SpecialName]
        public override string 뎛()
        {
            return locMessages.n_561_2017_norma;
        }

        [SpecialName]
        public override string 돏()
        {
            return hb.뎚뎗();
        }

        /// <summary>
        /// Built from constants, so each call returns the same midnight value with
        /// DateTimeKind.Unspecified.
        /// </summary>
        [SpecialName]
        public override DateTime 뎡()
        {
            return new DateTime(2017, 1, 1);
        }
    }
}
