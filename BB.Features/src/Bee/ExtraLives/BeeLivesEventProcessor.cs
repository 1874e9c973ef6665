/*
 * GiveExtraLives raises ExtraLivesGiven with the amount, and the empty default delegate lets it
 * fire with no subscribers.
 */
using System;

namespace BB.Features.Bee.ExtraLives
{
    class BeeLivesEventProcessor : IBeeLivesEventDispatcher, IBeeLivesEventProducer
    {
        public event Action<int> ExtraLivesGiven = delegate { };

        public void GiveExtraLives(int livesAmount)
        {
            ExtraLivesGiven(livesAmount);
        }
    }
}
