/*
 * Draws one seed from the given Random at construction; Next's upper bound is exclusive, so it
 * lies in 0 to 9999.
 */
using System;
using BB.Features.Communication.Common;
using BB.Features.Communication.StaticData.Model;

namespace BB.Features.Communication.StaticData
{
    public class StaticDataRandomBean : RandomBeanBase
    {
        private const int MinValue = 0;
        private const int MaxValue = 10000;

        private readonly uint _seed;

        public StaticDataRandomBean(Random random)
        {
            _seed = (uint)random.Next(MinValue, MaxValue);
        }

        public override uint Seed => _seed;
    }
}
