/*
 * The stars event carries an int and a long amount, and the progress event carries two ints.
 */
using System;

namespace BB.Features.Stars
{
    public interface IStarsProgressEventProducer
    {
        event Action<int, long> StarsAdded;
        event Action<int, int> ProgressAdded;
    }
}
