/*
 * Builds the path-finding map model from the card configuration and the round asset configuration.
 */
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.PathFinder
{
    internal interface IDynamicPatternMapModelFactory
    {
        DynamicPatternMapModel Create(DynamicPatternCardConfigurationModel cardsConfiguration,
            DynamicPatternRoundAssetConfigModel roundAssetConfig);
    }
}
