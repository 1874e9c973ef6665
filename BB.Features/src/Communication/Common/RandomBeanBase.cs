/*
 * Rand is Seed times 16807 modulo 2147483647, computed in ulong so it cannot overflow; seed 2
 * gives 33614.
 */
namespace BB.Features.Communication.Common
{
    public abstract class RandomBeanBase : IRandomBean
    {
        private const int RandMax = int.MaxValue - 1;
        private const int RandKey = 16807;
        
        public abstract uint Seed { get; }

        public uint Rand => (uint)((Seed * (ulong)RandKey) % ((ulong)RandMax + 1));
    }
}
