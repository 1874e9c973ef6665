/*
 * Builds the action that plays a cell modifier animation together with its sound. For an invisible
 * cell the action only plays the sound. For a visible cell it is a sequence: scale the view,
 * attach it to the shared render node at the cell's position, optionally play the sound, play the
 * animation, detach it and reset the view. The sound player is chosen per modifier type through
 * the injected provider.
 */
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier
{
    internal class CellModAnimationsFactory : ICellModAnimationsFactory
    {
        private readonly IFeatureModsSoundPlayerProvider _modsSoundPlayerProvider;

        public CellModAnimationsFactory(IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
        {
            _modsSoundPlayerProvider = modsSoundPlayerProvider;
        }

        public AbstractAction CreateCellAnimationAction(IPlayableContentView modView, BingoModifiers mod,
            ReferenceRenderNode renderNode, ModAnimationParameters parameters)
        {
            // A hidden cell gets no visuals, only a one-step action that plays the sound for this
            // modifier.
            if (!parameters.Visible)
                return new FuncIntervalAction(() =>
                {
                    _modsSoundPlayerProvider.Provide(mod).PlaySound(parameters.SoundId, false, true, true);
                }, true);
            
            // The position is a delegate rather than a fixed value, so it is recomputed from the
            // cell's current world position, converted into the render node's local space,
            // whenever it is read.
            var refNode =
                new DynamicRenderNodePositionInfo(
                    modView.Content,
                    () => renderNode.CalculateWorldToLocal(parameters.CellView.WorldPosition),
                    modView.ResourceTag
                );
            
            // The view is attached before it plays and removed after it finishes, then reset with
            // Default. A null or empty SoundId puts EmptyAction in the sound's slot, so the
            // sequence keeps the same order.
            return new SequenceInterval(new FuncIntervalAction(() => modView.Scale(parameters.Scale), true),
                new FuncIntervalAction(() => renderNode.Infos.Add(refNode), true),
                string.IsNullOrEmpty(parameters.SoundId)
                    ? EmptyAction.Instance
                    : new FuncIntervalAction(() => { _modsSoundPlayerProvider.Provide(mod).PlaySound(parameters.SoundId, false, false, true); }, true),
                modView.PlayAction,
                new FuncIntervalAction(() => renderNode.Infos.Remove(refNode), true),
                new FuncIntervalAction(modView.Default, true));
        }
    }
}
