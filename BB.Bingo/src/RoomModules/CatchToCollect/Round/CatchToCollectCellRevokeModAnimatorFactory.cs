/*
 * Builds the action played when a CatchToCollect mod is revoked from a cell. The action plays an
 * optional warning animation, then the hide animation, then disposes the hide view. An empty
 * result is returned for other mod types, a cancelled hide-view load or a cancelled token. If the
 * warning view can't be resolved or loaded, an empty action takes its place and the hide animation
 * keeps its sound.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomModules.CatchToCollect.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt.Actions;
using Core;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.CatchToCollect.Round;

internal class CatchToCollectCellRevokeModAnimatorFactory(
    ICellModsViewFactory cellModsFactory,
    ICellModAnimationsFactory cellModAnimationsFactory,
    IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
    ICatchToCollectModPathResolver catchToCollectModPathResolver,
    ICreateOptionalResourceCommand createResourceCommand) : ICellRevokeModAnimatorFactory
{
    public ModAnimatorFactoryPriority Priority => ModAnimatorFactoryPriority.FeatureMod;

    public async Task<OperationResult<AbstractAction>> CreateAsync(
        ICardCellView cellView,
        CellModModel mod,
        ReferenceRenderNode renderNode,
        CancellationToken token)
    {
        // Other factories handle the other mod types; an empty result here lets them take over.
        if (mod.Type != BingoModifiers.CatchToCollect)
        {
            return new OperationResult<AbstractAction>();
        }

        var hideViewResult = await cellModsFactory.GetHideViewAsync(mod.Type, token);

        if (hideViewResult.IsCancelled)
        {
            return new OperationResult<AbstractAction>();
        }

        var hideView = hideViewResult.Result;

        var warningMotion = await CreateWarningAnimationAsync(cellView, renderNode, token);

        // On a visible cell that has a warning, the hide animation gets no sound tag, because the
        // warning sequence plays sound_hide itself. In every other case the tag is passed on.
        var soundTag = "sound_hide";
        AbstractIntervalAction warningAction = EmptyAction.Instance;

        if (warningMotion.IsCompleted)
        {
            if (cellView.Visible)
            {
                soundTag = null;
            }

            warningAction = warningMotion.Result;
        }

        // Checked after both awaits. The hide view belongs to no action yet, so it is disposed
        // here.
        if (token.IsCancellationRequested)
        {
            hideView.Dispose();
            return new OperationResult<AbstractAction>();
        }

        var animation = cellModAnimationsFactory.CreateCellAnimationAction(hideView, mod.Type, renderNode,
            new ModAnimationParameters(cellView, soundTag, cellView.LayoutScale, cellView.Visible));

        // The hide view is disposed as the final step, so it lives through the whole animation.
        var motionAction = new Sequence(warningAction, animation, new FuncAction(hideView.Dispose));

        return new OperationResult<AbstractAction>(motionAction);
    }

    private async Task<OperationResult<AbstractIntervalAction>> CreateWarningAnimationAsync(ICardCellView cellView, ReferenceRenderNode renderNode, CancellationToken token)
    {
        var warningViewResult = await GetWarningViewAsync(token);

        if (warningViewResult.IsCompleted)
        {
            var warningView = warningViewResult.Result;

            // A cancel after the load disposes the view, and the method falls through to the empty
            // result.
            if (token.IsCancellationRequested)
            {
                warningView.Dispose();
            }
            else
            {
                var soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.CatchToCollect);

                var refWarningNode = new RenderNodePositionInfo(warningView.Content, Vector2D.Zero, warningView.ResourceTag);

                // The position is computed when the sequence runs, not when it is built, so it
                // uses the cell's world position at play time. The node is added to renderNode,
                // played, removed and then disposed, in that order.
                var action = new SequenceInterval(
                    new FuncIntervalAction(() =>
                    {
                        var warningPosLocalToContainer = renderNode.CalculateWorldToLocal(cellView.WorldPosition);
                        refWarningNode.SetPosition(warningPosLocalToContainer);
                    }),
                    new FuncIntervalAction(() => warningView.Scale(cellView.LayoutScale)),
                    new FuncIntervalAction(() => renderNode.Infos.Add(refWarningNode)),
                    new FuncIntervalAction(() => soundPlayer.PlaySound("sound_hide", false, false, true)),
                    warningView.PlayAction,
                    new FuncIntervalAction(() => renderNode.Infos.Remove(refWarningNode)),
                    new FuncIntervalAction(warningView.Dispose));

                return new OperationResult<AbstractIntervalAction>(action);
            }
        }

        return new OperationResult<AbstractIntervalAction>();
    }

    private async Task<OperationResult<IPlayableContentView>> GetWarningViewAsync(CancellationToken token)
    {
        // Without a resolved warning path, an empty result is returned and no warning plays.
        if (catchToCollectModPathResolver.TryResolveModWarningAnimPath(out var modWarningAnimPath))
        {
            return await createResourceCommand.ExecuteAsync<IPlayableContentView>(modWarningAnimPath, DownloadSettings.Default, token);
        }

        return new OperationResult<IPlayableContentView>();
    }
}
