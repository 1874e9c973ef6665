/*
 * Plays a hidden item's flight from a card cell to a target. Both views are created together: the
 * effect shown under the cell and the flying item. The effect view is placed at the cell, a fly
 * sound is chosen by isHighMod, and then the fly animation and the effect run in parallel. Once
 * both finish, the effect is detached, and the using blocks dispose both views.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Views;
using BB.UnitOfWork;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal class HiddenItemsAnimator : IHiddenItemsAnimator
    {
        private readonly IHiddenItemsViewsFactory _viewsFactory;
        private readonly IItemFlyAnimator _flyAnimator;
        private readonly IBingoSoundPlayer _soundPlayer;

        public HiddenItemsAnimator(IHiddenItemsViewsFactory viewsFactory, 
            IItemFlyAnimator flyAnimator, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
        {
            _viewsFactory = viewsFactory;
            _flyAnimator = flyAnimator;
            // The sound player is resolved once, for the HiddenItems modifier, and is reused by
            // every animation.
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.HiddenItems);
        }

        public async Task ShowItemFlyFromCellAnimationAsync(Vector2D from, Vector2D to, int currentMode, int flyDurationMs,
            bool isHighMod,
            ContainerNode animationNode, CancellationToken token, System.Action flyCompletedAction = null)
        {
            var viewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync<IHiddenItemsCardTileAnimationView,
                IHiddenItemsRoundFlyItemView>(
                () => _viewsFactory.CreateCardTileUnderAnimationViewAsync(token),
                () => _viewsFactory.CreateRoundFlyItemViewAsync(currentMode, token), token);

            // If creation was cancelled, nothing is added to the scene and no sound plays.
            if (viewsOperation.IsCancelled) return;
            using (var underView = viewsOperation.Result.Item1)
            using (var itemView = viewsOperation.Result.Item2)
            {
                // The effect view becomes a child of animationNode, so the world-space start point
                // is converted into that node's local space. The fly animator is given the raw
                // from and to points.
                var itemScenePosition = animationNode.CalculateWorldToLocal(from);
                underView.SetPosition(itemScenePosition);
                animationNode.AddChild(underView);

                var flyAnimationParameters = new ItemFlyAnimationParameters(from, to, flyDurationMs,
                    Vector2D.One, flyCompletedAction);

                _soundPlayer.PlaySound(isHighMod ? "sound_item_big_fly" : "sound_item_fly");

                var flyTask = _flyAnimator.PlayFlyAnimationAsync(animationNode, itemView, flyAnimationParameters,
                    token);

                // Waits for both the flight and the effect, so the effect stays visible until the
                // slower of the two ends. The effect is then removed before the using block
                // disposes it.
                await Task.WhenAll(flyTask, underView.ShowAsync());
                underView.RemoveFromParent();
            }
        }
    }
}
