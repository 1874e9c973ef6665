/*
 * The Blast minigame popup. It raises PopupShowed, and CellClicked with the clicked cell. It
 * exposes its cells, sound player, tooltip, HUD and the nodes for rewards and extra picks,
 * including the fly container and fly target. It lets the caller set up the board, set the theme
 * background and switch the UI on or off.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.Blast.Common.Minigame.Components;
using BB.Features.Blast.Common.Models;
using BB.Features.Blast.Common.Minigame.Sounds;
using BB.Features.SaveUpGame.Common.Hud;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Views
{
    internal interface IBlastMinigamePopupView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action PopupShowed;
        event Action<ICellComponent> CellClicked;

        IFramePulse FramePulse { get; }
        IReadOnlyCollection<ICellComponent> Cells { get;}
        IBlastSoundPlayer SoundPlayer { get; }
        ITooltipComponent OutOfBalanceTooltip { get; }
        ISaveUpHudComponent HudComponent { get; }
        AbstractNode RoundRewardsNode { get; }
        AbstractNode EventRewardsNode { get; }
        AbstractNode ExtraPicksNode { get; }
        ContainerNode FlyContainerNode { get; }
        AbstractNode ExtraPickFlyTargetNode { get; }


        /// <summary>
        /// Builds the board from the same kind of cell data list that CreateMinigamePopupViewAsync
        /// receives.
        /// </summary>
        void SetupBoard(IReadOnlyList<BlastCellDataModel> cellsData);
        void EnableUi();
        void DisableUi();
        void SetBoardBackground(string themeName);
        AbstractAction GetCurrencyPanelAction();
    }
}
