/*
 * Regular layout of the second-chance badge, bound to its scene resource. InitializeComponents
 * looks up the "second_chance" control and its placeholder and text nodes, then runs the base
 * initialization. Through the overrides, the shared base class learns where to place the reward
 * view, how to show the badge (the "on" event on the control's state machine) and where to write
 * text.
 */
using System;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Core;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Bingo.RoomModules.SecondChance.PreRoundBadge.View
{
    [SceneResource("builtin/bingo/select_cards", "second_chance.object")]
    internal class SecondChanceBadgeView : SecondChanceCommonBadgeView
    {
        #region Properties

        private ControlNode _second_chance;
        private ContainerNode _shadowcard_ph;
        private BitmapTextNode _second_chance_txt;

        #endregion

        public SecondChanceBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRewardViewFactory rewardViewFactory)
            : base(rootNode, contentManager, rewardViewFactory) { }

        /// <summary>
        /// This is the node inside second_chance where SetCollectionItem adds the reward view, and
        /// its bounds set that view's size.
        /// </summary>
        protected override ContainerNode Placeholder => _shadowcard_ph;
        protected override Action Show => Second_chance_On;

        protected override void SetText(string text)
        {
            // The text goes into a BitmapTextNode here, while the BFF layout uses a multiline
            // node.
            _second_chance_txt.SetText(text);
        }

        #region Fsm

        private void Second_chance_Off()
        {
            _second_chance.StateMachine.SendEvent("off");
        }

        private System.Threading.Tasks.Task Second_chance_Off_Async()
        {
            return SendEventAsync(_second_chance, "off");
        }

        private void Second_chance_On()
        {
            _second_chance.StateMachine.SendEvent("on");
        }

        private System.Threading.Tasks.Task Second_chance_On_Async()
        {
            return SendEventAsync(_second_chance, "on");
        }

        #endregion
        
        protected override void InitializeComponents()
        {
            // The placeholder and text nodes are searched under the second_chance control, not
            // from the root.
            _second_chance = _rootNode.FindById<ControlNode>("second_chance");
            _shadowcard_ph = _second_chance.FindById<ContainerNode>("shadowcard_ph");
            _second_chance_txt = _second_chance.FindById<BitmapTextNode>("second_chance_txt");
            base.InitializeComponents();
        }
    }
}
