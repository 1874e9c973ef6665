/*
 * Wraps a reward animation node. It exposes appear, move, land and hide state actions, a lazily
 * found icon placeholder and a value text, and it raises FlyOutPointActivated when the animation
 * posts a "fly_out" string event.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class AnimReward : UiControl, IAnimReward
    {
        private RenderStatesNode _rewardPlaceholder;
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event Action FlyOutPointActivated = ()=>{};
        
        public AnimReward(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Only ParamEvent<string> events whose parameter is exactly "fly_out" under ordinal
            // comparison pass this filter and reach OnFlyOutEventPosted.
            var filter = new NodeEventCallbackFilter(e => e is ParamEvent<string> paramEvent && paramEvent.Param.Equals("fly_out", StringComparison.Ordinal));
            rootNode.EventFilters.Add(filter);
            filter.EventPosted += OnFlyOutEventPosted;
        }

        /// <summary>
        /// Found by "icon_ph" on first access and cached; a missing node yields null and is
        /// searched for again on the next access.
        /// </summary>
        public RenderStatesNode RewardPlaceholder => _rewardPlaceholder ?? (_rewardPlaceholder = _rootNode.FindById<RenderStatesNode>("icon_ph"));

        public AbstractIntervalAction GetAppearAction()
        {
            // When the root is not a control holder, an empty action is returned so callers can
            // sequence it without a check.
            return _rootNode is IControlComponentHolder node ? node.ChangeStateAndWait("appear") : EmptyAction.Instance;
        }

        public AbstractIntervalAction GetMoveAction()
        {
            return _rootNode is IControlComponentHolder node ? node.ChangeStateAndWait("move") : EmptyAction.Instance;
        }

        public AbstractIntervalAction GetLandAction()
        {
            return _rootNode is IControlComponentHolder node ? node.ChangeStateAndWait("land") : EmptyAction.Instance;
        }

        public AbstractIntervalAction GetHideAction()
        {
            // Hide also requires a "hide" state to exist; otherwise it returns an empty action.
            return _rootNode is IControlComponentHolder node && node.StateMachine.FindStateById("hide") != null ? node.ChangeStateAndWait("hide") : EmptyAction.Instance;
        }

        public void SetRewardTitle(string amount)
        {
            // The text node is searched for on every call, and a missing node is skipped without
            // error.
            var rewardTextNode = _rootNode.FindById<AbstractTextRendererNode>("value_txt");
            if (rewardTextNode != null)
            {
                rewardTextNode.TextRenderer.Text = amount;
            }
        }

        private void OnFlyOutEventPosted(Event obj)
        {
            FlyOutPointActivated();
        }
    }
}
