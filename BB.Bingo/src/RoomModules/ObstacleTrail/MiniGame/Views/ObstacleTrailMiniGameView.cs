/*
 * Hosts the mini game screen. The current tier's content goes under "world_ph" and an unlock-tier
 * view under "transition_popup_ph", and each is also kept in a property for callers. Showing and
 * hiding the screen complete at once.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailMiniGameView : BingoMiniGameViewBase, IObstacleTrailMiniGameView
    {
        private readonly ContainerNode _contentPlaceholder;
        private readonly ContainerNode _unlockViewPlaceholder;
        
        /// <summary>
        /// The base receives the root wrapped in a state node chosen by aspect ratio, while both
        /// placeholders are searched on the unwrapped root passed in.
        /// </summary>
        public ObstacleTrailMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(MiniGameUtils.WrapByStateDependsOnAspectRatioNode(rootNode, "minigame", "minigame_screen"), contentManager)
        {
            _contentPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("world_ph");
            _unlockViewPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("transition_popup_ph");
        }

        public IObstacleTrailTierContentView TierContentView { get; private set; }
        
        public IObstacleTrailUnlockTierView UnlockTierView { get; private set; }

        /// <summary>
        /// Both complete at once, so the screen adds no show or hide animation of its own.
        /// </summary>
        public override Task ShowAnimatedAsync() => Task.CompletedTask;

        public override Task HideAnimatedAsync() => Task.CompletedTask;

        public void AddTierContent(IObstacleTrailTierContentView contentView)
        {
            TierContentView = contentView;
            _contentPlaceholder.AddChild(contentView);
        }

        /// <summary>
        /// Clears every child of the placeholder but does not reset TierContentView.
        /// </summary>
        public void RemoveTierContent() => _contentPlaceholder.RemoveAllChildren();

        public void AddUnlockTierView(IObstacleTrailUnlockTierView contentView)
        {
            UnlockTierView = contentView;
            _unlockViewPlaceholder.AddChild(contentView);
        }

        /// <summary>
        /// Detaches only the view stored by AddUnlockTierView, then clears the property.
        /// </summary>
        public void RemoveUnlockTierView()
        {
            _unlockViewPlaceholder.RemoveChild(UnlockTierView);
            UnlockTierView = null;
        }
    }
}
