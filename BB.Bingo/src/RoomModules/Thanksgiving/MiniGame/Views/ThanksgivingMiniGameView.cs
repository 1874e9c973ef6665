/*
 * Hosts the Thanksgiving mini game screen on top of the shared bingo mini game base view. The root
 * passed to the base is wrapped by an aspect ratio dependent node, and level content views are
 * swapped in and out of the "tier_ph" container. Showing and hiding a level is done through the
 * "minigame_screen" states. The base class show and hide overrides finish at once with no
 * animation.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingMiniGameView : BingoMiniGameViewBase, IThanksgivingMiniGameView
    {
        private readonly IControlComponentHolder _miniGameStates;
        private readonly ContainerNode _contentContainerNode;

        public ThanksgivingMiniGameView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode.WrapByStateDependsOnAspectRatioNode("minigame", "minigame_screen", true), contentManager)
        {
            var miniGameArea = rootNode.FindById<ControlNode>("minigame_screen");
            _miniGameStates = miniGameArea;
            _contentContainerNode = rootNode.FindById<ContainerNode>("tier_ph");
            // Built on _rootNode from the base class, not on the rootNode parameter.
            CompletePopupComponent = new ThanksgivingMiniGameCompletePopupComponent(_rootNode);
        }

        public IThanksgivingMiniGameCompletePopupComponent CompletePopupComponent { get; }

        public void AddContent(IThanksgivingMiniGameContentView contentView)
        {
            _contentContainerNode.AddChild(contentView);
        }

        /// <summary>
        /// Passes ComponentRemoveMode.Dispose, unlike AddContent's plain AddChild.
        /// </summary>
        public void RemoveContent(IThanksgivingMiniGameContentView contentView)
        {
            _contentContainerNode.RemoveChild(contentView, ComponentRemoveMode.Dispose);
        }

        public Task HideLevelAsync()
        {
            return _miniGameStates.ToStateAsync("hide");
        }

        public Task ShowLevelAsync()
        {
            return _miniGameStates.ToStateAsync("show");
        }

        /// <summary>
        /// Completes at once; the level's visible transitions go through ShowLevelAsync and
        /// HideLevelAsync instead.
        /// </summary>
        public override Task ShowAnimatedAsync()
        {
            return Task.CompletedTask;
        }

        public override Task HideAnimatedAsync()
        {
            return Task.CompletedTask;
        }
    }
}
