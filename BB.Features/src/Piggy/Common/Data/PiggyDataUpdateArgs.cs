/*
 * Carries a piggy info model together with a reinitialize flag; both are readonly and set once by
 * the constructor.
 */
using BB.Features.Models.Piggy;

namespace BB.Features.Piggy.Common.Data
{
    public class PiggyDataUpdateArgs
    {
        public readonly PiggyInfoModel Info;
        public readonly bool ReInitialize;

        public PiggyDataUpdateArgs(PiggyInfoModel info, bool reInitialize)
        {
            Info = info;
            ReInitialize = reInitialize;
        }
    }
}
