/*
 * A round feature bar that shows the current mode and a bingo multiplier counter, and exposes the
 * world position flying items aim at. On the first bingo the counter plays its appear state. For
 * later counts it writes the new value into the hidden text node, plays the update transition, and
 * then copies the latest count into the visible node.
 */
using System.Linq;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.V2.Tools;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views
{
    internal class PlainTrailRoundFeatureBarView : UiControl, IPlainTrailRoundFeatureBarView
    {
        private readonly AbstractNode _targetNode;
        private readonly IControlComponentHolder _modeStates;
        private readonly IControlComponentHolder _counterStates;
        private readonly AbstractTextRendererNode _currentBingoCounterTextNode;
        private readonly AbstractTextRendererNode _nextBingoCounterTextNode;
        private int _bingosCount;

        public PlainTrailRoundFeatureBarView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _targetNode = rootNode.FindByIdAndVerify<AbstractNode>("target_ph");
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
            _counterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("counter_container");
            var multiplierTexts = rootNode.FindAllById<AbstractTextRendererNode>("multiplier_text");
            // The two multiplier texts are told apart by their initial visibility, the visible one
            // being current and the hidden one next; First throws if either is absent.
            _currentBingoCounterTextNode = multiplierTexts.First(node => node.Visible);
            _nextBingoCounterTextNode = multiplierTexts.First(node => node.Hidden);
        }

        public Monosyne.Vector2D FlyingItemFlyEndWordPosition => _targetNode.TransformModel.WorldTransform.Position;

        public void SetMode(int modeIndex)
        {
            _modeStates.ToState($"mode_{modeIndex}");
        }

        public void SetBingoCount(int bingosCount)
        {
            _bingosCount = bingosCount;
            // A count of 1 only plays the appear state; any other count, for example 2 showing
            // "x2", goes through the update animation.
            if (bingosCount == 1)
            {
                _counterStates.ToState("appear");
            }
            else
            {
                UpdateBingoCounter(bingosCount);
            }
        }

        private async void UpdateBingoCounter(int bingosCount)
        {
            _nextBingoCounterTextNode.SetText($"x{bingosCount}");
            await _counterStates.ToStateAsync("update");
            // This reads the field rather than the argument, so a count set while the animation
            // runs wins: setting 3 while 2 is animating ends with "x3".
            _currentBingoCounterTextNode.SetText($"x{_bingosCount}");
        }
    }
}
