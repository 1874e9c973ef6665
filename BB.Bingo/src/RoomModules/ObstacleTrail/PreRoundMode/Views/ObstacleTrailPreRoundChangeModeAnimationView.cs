/*
 * Drives a pre-round mode change animation through named states of two component holders found in
 * the scene. One holder sets the layout for the number of modes, and the other animates the
 * selector to the chosen mode.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.Bff.Modes;
using BB.Commands;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Ioc;
using JetBrains.Annotations;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundMode.Views
{
    internal class ObstacleTrailPreRoundChangeModeAnimationView : UiControl, IObstacleTrailPreRoundChangeModeAnimationView
    {
        private readonly IControlComponentHolder _modeStates;
        private readonly IControlComponentHolder _selectorStates;

        public ObstacleTrailPreRoundChangeModeAnimationView([NotNull] ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // FindByIdAndVerify is given the node ids "layout_selector" and "item_selector"; the
            // state names used later must exist on these holders.
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("layout_selector");
            _selectorStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_selector");
        }

        public Task ChangeModeAsync(int fromMode, int toMode, System.Threading.CancellationToken token)
        {
            // Moving to a lower mode plays the reverse state. For example, from 2 to 1 gives
            // "mode_1_back", from 1 to 2 gives "mode_2", and equal modes give no suffix.
            var backSuffix = fromMode > toMode ? "_back" : string.Empty;
            var stateName = $"mode_{toMode}{backSuffix}";
            return _selectorStates.ToStateAsync(stateName, token);
        }

        public void SetModesCount(int modesCount)
        {
            // This is applied immediately, without awaiting an animation. For example, 3 modes
            // select the state "layout_3".
            _modeStates.ToState($"layout_{modesCount}");
        }
    }
}
