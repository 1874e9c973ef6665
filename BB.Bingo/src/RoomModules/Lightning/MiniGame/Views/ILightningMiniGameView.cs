/*
 * Declares the Lightning mini-game screen, a cancellable content view that returns a Unit result.
 * It holds the spin button and character components and the placeholders that rewards fly into. It
 * receives its jackpot widget, jackpot win and win views from outside, and it controls the respins
 * counter, slot lighting, instructions and the total panel. Two events tell callers when the
 * respins count can be updated and when the grand total panel can pop.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    internal interface ILightningMiniGameView : IBingoMiniGameView,
                IContentViewWithResult<Unit>,
                IContentView,
                IDisposableOwner, IDisposable,
                ICancallable
    {
        event Action ReadyToUpdateRespinsCount;

        event Action ReadyToPopGrandTotalPanel;
        
        ILightningButtonWithTimerComponent SpinButtonComponent { get; }

        ILightningCharacterComponent Character { get; }

        ControlNode ProgressBarIndicatorTargetNode { get; }

        ContainerNode TotalPanelRewardPlaceholder { get; }

        ContainerNode RewardsLayerPlaceholder { get; }

        ContainerNode FlyRewardsToTotalPanelPlaceholder { get; }

        void SetJackpotWidgetView(ILightningMiniGameJackpotWidgetView view);

        /// <summary>
        /// These mirror the indicator methods of ILightningMiniGameJackpotWidgetView, which this
        /// view receives through SetJackpotWidgetView.
        /// </summary>
        AbstractNode GetProgressBarIndicatorNode(int indicatorIndex);

        void DeactivateProgressBarIndicator(int indicatorIndex);

        /// <summary>
        /// A flying reward's intermediate node is looked up by reward index, while its destination
        /// below is looked up by position.
        /// </summary>
        AbstractNode GetIntermediateFlyRewardItemNode(int rewardIndex);

        ControlNode GetDestinationFlyRewardItemNode(int position);

        void SetRespinsCount(int count);

        /// <summary>
        /// isReset is the same kind of flag that the animator's ShowSpinCounterUpdatingAsync takes.
        /// </summary>
        void PopRespinsCounter(bool isReset);

        Task HideRespinsCounterAsync();

        void ShowInstruction();

        void HideInstruction();

        void SwitchOffSlotLighting();

        void IndicateEndSpin();

        void IndicateGrandEndSpin();

        void SwitchReverseSlotLightning();

        void SwitchDefaultSlotLightning();

        void SetJackpotWinView(IContentView view);

        void ShowTotalPanel();

        void HideTotalPanel();

        Task PopTotalPanelAsync();

        Task PopGrandTotalPanelAsync();

        void SetTotalPanelWinAmount(long amount);

        Task ShowGrandWinAsync(long amount);

        void SetWinView(ILightningMiniGameWinView winView);
    }
}
