/*
 * Wraps the pre-round mode selection UI and plays the "modes" state for a transition between two
 * mode indices.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Modes;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundMode.Views
{
    internal class PlainTrailModeSelectionView : UiControl, IPlainTrailModeSelectionView
    {
        private readonly IControlComponentHolder _modeStates;

        public PlainTrailModeSelectionView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
        }

        public Task ChangeModeAsync(int fromMode, int toMode, CancellationToken token)
        {
            // Switching from mode 0 to mode 2 plays the state "mode_0_2", and the token can cancel
            // it.
            return _modeStates.ToStateAsync($"mode_{fromMode}_{toMode}", token);
        }

        public void SetModesCount(int modesCount)
        {
        }
    }
}
