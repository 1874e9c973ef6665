/*
 * Jackpot reward view: the same three state changes on the "modes" component as the other reward
 * views, with no amount or placeholder.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards
{
    internal class LightningJackpotRewardView : UiControl, ILightningJackpotRewardView
    {
        private readonly IControlComponentHolder _states;

        public LightningJackpotRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _states = rootNode.FindById<IControlComponentHolder>("modes");
        }

        /// <summary>
        /// The returned actions are built here but run by the caller.
        /// </summary>
        public AbstractAction IndicateReward() => _states.ChangeStateAndWait("anim");

        public AbstractAction ExpandReward() => _states.ChangeStateAndWait("pre_fly_to_panel");

        public AbstractIntervalAction CollapseReward() => _states.ChangeStateAndWait("fly_to_panel");
    }
}
