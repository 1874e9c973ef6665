using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.Dice.Common.Sound;
using BB.Features.Dice.Common.Views.Components;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    /// <summary>
    /// Root popup view of the minigame; it finishes with a Unit result and can be cancelled.
    /// </summary>
    internal interface IMinigameView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action MinigameShowed;
        /// <summary>
        /// Raised after the minigame popup has been hidden.
        /// </summary>
        event Action MinigameHidden;

        event Action CloseButtonClicked;
        event Action RulesPageButtonClicked;

        /// <summary> Доска кубика. </summary>
        IBoardView Board { set; get; }

        /// <summary> Фишка, которая двигается по доске. </summary>
        IMeepleView Meeple { set; get; }

        /// <summary> Таймер существования игрочипа. </summary>
        ITimerCountdownComponent Timer { get; }

        IFramePulse FramePulse { get; }

        /// <summary> Кнопка для совершения броска. </summary>
        IRollButtonComponent RollButton { get; }

        /// <summary> Анимационный кубик, который брошен на доску. </summary>
        IThrowingDiceView ThrowingDiceView { set; get; }

        /// <summary> Счетчик очков, который отображает прогресс шагов на текущем раунде. </summary>
        IPointsMeterComponent PointsMeter { get; }

        IDiceSoundPlayer SoundPlayer { get; }

        /// <summary> Попап, информирующий об отсутствии кубиков. </summary>
        IOutOfDiceTooltip OutOfDiceTooltip { set; get; }

        IList<ISideMissionComponent> SideMissions { get; }
        ContainerNode OutOfDiceTooltipPlaceholder { get; }
        ContainerNode StartRollPlaceholder { get; }
        ContainerNode LandRollPlaceholder { get; }
        ContainerNode FinishRollPlaceholder { get; }
        ContainerNode RewardFlyPlaceholder { get; }
        ContainerNode CentralPlaceholder { get; }
        ContainerNode CollectSideMissionRewardsPlaceholder { get; }

        void UnblockControls();
        void BlockControls();

        void ShowPointMeterHighlight();
        void HidePointMeterHighlight();

        void ShowExtraRollHighlight();
        void HideExtraRollHighlight();
        /// <summary>
        /// Places the meeple on the tile with the given index without playing any animation.
        /// </summary>
        void UpdateMeeplePosition(int currentTileIndex);
    }
}
