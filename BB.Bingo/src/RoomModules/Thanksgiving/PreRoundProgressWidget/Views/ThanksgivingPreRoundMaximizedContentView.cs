/*
 * Builds the scrollable content of the maximized pre-round progress popup from one root node. The
 * character, tier, boost and grand reward components each wrap parts of that node, and RaceContent
 * is the progress bar with id "content". The popup view uses RaceContent as its horizontal
 * progress node and makes GrandRewardComponent blink while shown. BoostComponent is settable, so
 * another timer view can replace the one built here.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using BB.Bingo.Room.Common.Boosts;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingPreRoundMaximizedContentView : UiControl,
        IThanksgivingPreRoundMaximizedContentView
    {
        public IThanksgivingTierComponent TierComponent { get; }
        public IThanksgivingCharacterComponent CharacterComponent { get; }
        public IBoostTimerView BoostComponent { get; set; }
        public IThanksgivingPreRoundGrandRewardComponent GrandRewardComponent { get; }

        public ProgressBarNode RaceContent { get; }

        public ThanksgivingPreRoundMaximizedContentView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            CharacterComponent = new ThanksgivingCharacterComponent(_rootNode, "user");
            TierComponent = new ThanksgivingTierComponent(_rootNode);
            BoostComponent = new ThanksgivingPreRoundBoostComponent(_rootNode);

            RaceContent = _rootNode.FindById<ProgressBarNode>("content");

            GrandRewardComponent = new ThanksgivingPreRoundGrandRewardComponent(_rootNode);
        }
    }
}
