/*
 * Raises ExtraLivesGiven with the number of extra lives granted.
 */
using System;

namespace BB.Features.Bee.ExtraLives
{
    public interface IBeeLivesEventProducer
    {
        event Action<int> ExtraLivesGiven;
    }
}
