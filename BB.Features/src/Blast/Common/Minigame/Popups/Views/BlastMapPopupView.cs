/*
 * Shows a map of numbered boards with per-board rewards and check marks. The constructor collects
 * the board nodes found by the "board_{0}" format from index 1, with each board's rewards
 * container and check-mark state holder, so the arrays line up by position. Setup stores the last
 * completed board and whether to animate it, and SetBoardState and ShowAsync both read those
 * values, so Setup must come first. ShowAsync plays the popup's show state and only then animates
 * the newest check mark.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Blast.Common.Communication.Dto;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Blast.Common.Minigame.Popups.Views
{
    internal class BlastMapPopupView : Popup<Unit>, IBlastMapPopupView
    {
        private readonly ControlNode[] _missionNodes;
        private readonly Monosyne.Scene.Components.IControlComponentHolder[] _checkMarksStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _popupStates;

        private int _lastCompletedBoardNumber;
        private bool _animateCompletedBoard;

        public BlastMapPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = _rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("popup");

            // The same board lookup is repeated below, so RewardsComponents[i] and
            // _missionNodes[i] refer to the same board.
            RewardsComponents = _rootNode
                .FindByIndexFormat<AbstractNode>("board_{0}", 1)
                .Select(n => n.FindAndWrapWithRewardsComponent("rewards_cont"))
                .ToArray();

            _missionNodes = _rootNode
                .FindByIndexFormat<ControlNode>("board_{0}", 1)
                .ToArray();

            _checkMarksStates =
                _missionNodes.SelectArray(m => m.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("check_mark"));

            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn"));
        }

        public IRewardsComponent[] RewardsComponents { get; }

        public void Setup(int lastCompletedBoardNumber, bool animateCompletedBoard)
        {
            _lastCompletedBoardNumber = lastCompletedBoardNumber;
            _animateCompletedBoard = animateCompletedBoard;
        }

        /// <summary>
        /// boardNumber is used directly as an array index, so it counts from zero over the found
        /// boards. Example: with last completed 2 and animation on, boards 0 and 1 get a static
        /// check and board 2 waits for ShowAsync; with animation off, board 2 is static too.
        /// </summary>
        public void SetBoardState(int boardNumber, BlastBoardStatus status)
        {
            if (boardNumber < _lastCompletedBoardNumber || (boardNumber == _lastCompletedBoardNumber && !_animateCompletedBoard))
            {
                _checkMarksStates[boardNumber].ToState("static_check");
            }

            // Statuses other than Completed and Active leave the board node in its current state.
            switch (status)
            {
                case BlastBoardStatus.Completed:
                    _missionNodes[boardNumber].ToState("completed");
                    break;
                case BlastBoardStatus.Active:
                    _missionNodes[boardNumber].ToState("current");
                    break;
            }
        }

        public async Task ShowAsync()
        {
            await _popupStates.ToStateAsync("show_popup");

            await AnimateCheckMarkAsync();
        }

        private Task AnimateCheckMarkAsync()
        {
            // A negative last completed number means no board has been completed, so there is no
            // check mark to animate.
            if (!_animateCompletedBoard || _lastCompletedBoardNumber < 0)
            {
                return Task.CompletedTask;
            }

            return _checkMarksStates[_lastCompletedBoardNumber].ToStateAsync("show_check");
        }
    }
}
