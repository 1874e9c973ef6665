/*
 * Finds symbol nodes in the loaded content by id, prefixing the instance name with a fixed string
 * for each kind: static, animated or blurred. It also places reward views into the extra-rewards
 * placeholders of symbol "5" in both its static and animated forms.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards;
using BB.Bingo.Room.Modules.Features.Slots.Views;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    internal class LightningSymbolsView : UiControl, ILightningSymbolsView
    {
        private readonly ContainerNode _staticRewardPlaceholder;
        private readonly ContainerNode _animRewardPlaceholder;

        public LightningSymbolsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Both placeholders are resolved in the constructor, so the content must hold symbol
            // "5" in both forms. For example, GetStaticSymbol("5") searches for the id "symbol5".
            _staticRewardPlaceholder = this.GetStaticSymbol("5").FindById<ContainerNode>("extra_rewards_ph");
            _animRewardPlaceholder = this.GetAnimatedSymbol("5").FindById<ContainerNode>("extra_rewards_ph");
        }

        public AbstractNode GetStaticSymbol(String instanceName) => Content.FindById<AbstractNode>("symbol" + instanceName);

        public ControlNode GetAnimatedSymbol(String instanceName) => Content.FindById<ControlNode>("anim_symbol" + instanceName);

        public AbstractNode GetBlurredSymbol(String instanceName) => Content.FindById<AbstractNode>("blurred_icon_" + instanceName);

        public void SetRewardViews(ILightningRewardView staticView, ILightningRewardView animView)
        {
            // Each view goes into its own placeholder, so the static and the animated symbol each
            // show a reward.
            _staticRewardPlaceholder.AddWithScaling(staticView, StretchMode.FitOut);
            _animRewardPlaceholder.AddWithScaling(animView, StretchMode.FitOut);
        }
    }
}
