/*
 * Visual state of one card tile: normal, empty, daubed and reward item states, a blocker type and
 * reward mode given as strings, an empty reward state and a train state. The card view's
 * tile-index setters share several of these names, such as SetBlockerType and SetRewardMode.
 */
using BB.Assets.Validation;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
    internal interface IDynamicPatternTileComponent
    {
        [ContentUsage(IsEnabled = true)]
        void SetNormalTileState();

        [ContentUsage(IsEnabled = true)]
        void SetEmptyTileState();

        [ContentUsage(IsEnabled = true)]
        void SetDaubedTileState();

        [ContentUsage(IsEnabled = true)]
        void SetRewardItemTileState();

        [ContentUsage(IsEnabled = true)]
        void SetBlockerType(string type);

        [ContentUsage(IsEnabled = true)]
        void SetRewardMode(string mode, bool isBoostActive);

        [ContentUsage(IsEnabled = true)]
        void SetEmptyRewardState();

        [ContentUsage(IsEnabled = true)]
        void SetShowTrainState();
    }
}
