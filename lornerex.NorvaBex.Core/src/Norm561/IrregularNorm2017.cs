/*
 * DayUnitInfo for the irregular norm: 덷 returns an hb-supplied string and 돎 the irregular-norm
 * label.
 */
using 돛;
using System.Runtime.CompilerServices;
using hb = d.hb;

namespace Norm561
{
    internal class IrregularNorm2017 : DayUnitInfo
    {
        [SpecialName]
        public override string 덷()
        {
            return hb.돒돩();
        }

        [SpecialName]
        public override string 돎()
        {
            // Fully qualified because this file imports no localization namespace.
            return lornerex.NorvaBex.API.Localization.locMessages.n_561_2017_norma_nepravidelna;
        }
    }
}
