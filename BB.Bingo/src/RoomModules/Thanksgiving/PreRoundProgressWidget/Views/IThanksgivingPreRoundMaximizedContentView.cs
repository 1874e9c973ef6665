/*
 * Groups the maximized widget content as a content view and disposable owner whose members are
 * read-only sub-components: tier, character, boost timer, grand reward, and a ProgressBarNode
 * exposed as RaceContent.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal interface IThanksgivingPreRoundMaximizedContentView : IContentView, IDisposableOwner
    {
        IThanksgivingTierComponent TierComponent { get; }

        IThanksgivingCharacterComponent CharacterComponent { get; }

        IBoostTimerView BoostComponent { get; }

        IThanksgivingPreRoundGrandRewardComponent GrandRewardComponent { get; }

        ProgressBarNode RaceContent { get; }
    }
}
