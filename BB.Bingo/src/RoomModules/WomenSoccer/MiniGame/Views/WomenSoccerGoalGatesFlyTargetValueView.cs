/*
 * A fly-animation view for a gate sector's value. The fly duration is read once, at construction,
 * from the "idle" state of the "item_fly" holder. SetValue writes the number as comma-separated
 * text.
 */
namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    using MonosyneExt.Utils;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using Room.Common.Mods.ModViews;

    internal class WomenSoccerGoalGatesFlyTargetValueView : ModFlyAnimView, IWomenSoccerGoalGatesFlyTargetValueView
    {
        private readonly AbstractTextRendererNode _textNode;

        public WomenSoccerGoalGatesFlyTargetValueView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _textNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_sector");
            // The duration is fixed when the view is built, so later changes to that state are not
            // seen.
            FlyItemDurationMs = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("item_fly").FindStateDuration("idle");
        }

        public float FlyItemDurationMs { get;  }

        public void SetValue(int value)
        {
            _textNode.SetText(value.ToCommaSeparatedString());
        }
    }
}
