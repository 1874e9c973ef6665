/*
 * Entry point for granting the bee feature a given number of extra lives.
 */
namespace BB.Features.Bee.ExtraLives
{
    public interface IBeeLivesEventDispatcher
    {
        void GiveExtraLives(int livesAmount);
    }
}
