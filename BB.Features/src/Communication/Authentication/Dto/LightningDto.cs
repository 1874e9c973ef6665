/*
 * Root payload for the lightning feature, nesting modes with jackpots, a tooltip, initial and
 * per-respin rewards, totals and respin counts. Reward data flows from initial through spins to
 * the total array.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class LightningDto
    {
        public string skinName;
        public LightningModeDto[] modes;
        public LightningTooltipDto tooltip;
        /// <summary>
        /// Jagged array: each inner array is its own reward group, so both the outer array and any
        /// inner array may be null or empty.
        /// </summary>
        public LightningMiniGameRewardsDto[][] initial;
        public LightningMiniGameSpinRewardsDto[] spins;
        public RewardDto[] total;
        public int initialRespinsNumber;
        public int respinsNumberAfterLock;
        public int timeToAutoSpin;
        public int[] cardsIdProgressBarCompleted;
        public bool showIncrementDynamicPromo;
        public PreRoundWidgetType widgetType;
    }
}
