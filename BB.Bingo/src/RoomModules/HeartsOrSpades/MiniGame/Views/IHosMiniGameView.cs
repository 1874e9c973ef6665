/*
 * Contract for the Hearts or Spades mini-game screen. It joins the shared mini-game view, a
 * Unit-result content view, cancellation and a warning timer. It raises CardOpened and ReadyToFly.
 * It exposes lives indicators, pick buttons and nodes for the ladder, big-win rack and indicators.
 * It returns actions that enable or disable buttons, show the joker, mark a clicked card right or
 * wrong, and reset the timer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Controllers;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views
{
    internal interface IHosMiniGameView : IBingoMiniGameView, IContentViewWithResult<Unit>, ICancallable, IWarningTimerView
    {
        event Action CardOpened;
        event Action ReadyToFly;

        ILivesIndicators LivesIndicators { get; }
        ContainerNode LadderNode { get; }
        ContainerNode BigWinRackNode { get; }
        ContainerNode IndicatorsNode { get; }

        IReadOnlyList<ButtonNode> Buttons { get; }

        /// <summary>
        /// Awaitable reaction to a pick; it receives the button itself, not its index.
        /// </summary>
        Task OnItemPickedAsync(AbstractButtonNode button);

        AbstractAction GetEnableButtonsAction();
        AbstractAction GetDisableButtonsAction();

        AbstractAction GetShowJokerAction();

        AbstractAction GetWrongCardAction(int clickedCardIndex);
        AbstractAction GetRightCardAction(int clickedCardIndex);

        AbstractAction GetTimerResetAction();

        void HideProgressBar();

        void MinimizeProgressBar();

        /// <summary>
        /// Progress bar indicators are switched on by count here, while the fly states and lookup
        /// below address one indicator by index.
        /// </summary>
        void SetOnProgressBarIndicatorsState(int count);

        void HighlightLevels(int count);
        void SwitchOffLevelHighlighting(int index);

        void SetCompleteFlyProgressBarIndicatorState(int index);
        void SetFlyProgressBarIndicatorState(int index);

        AbstractNode GetProgressBarIndicator(int index);
    }
}
