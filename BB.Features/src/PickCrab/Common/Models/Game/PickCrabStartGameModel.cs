/*
 * Pairs a newly started game with the ids of the rewards spent to start it, storing both as given.
 */
namespace BB.Features.PickCrab.Common.Models.Game
{
    internal class PickCrabStartGameModel
    {
        public readonly PickCrabGameModel Game;
        public readonly long[] SpendRewardIds;

        public PickCrabStartGameModel(PickCrabGameModel game, long[] spendRewardIds)
        {
            Game = game;
            SpendRewardIds = spendRewardIds;
        }
    }
}
