/*
 * BFF layout of the second-chance badge. It uses the same node ids and on/off state events as the
 * regular view, but loads from the BFF scene and writes text into a multiline text node. The base
 * class uses its placeholder, its Show action and SetText to display the collection item and its
 * wording.
 */
using System;
using BB.Features.Rewards;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Core;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Bingo.RoomModules.SecondChance.PreRoundBadge.View
{
    [SceneResource("builtin/bingo/bff", "second_chance.object")]
    internal class SecondChanceBffBadgeView : SecondChanceCommonBadgeView
    {
        #region Properties

        private ControlNode _second_chance;
        private ContainerNode _shadowcard_ph;
        private MultilineBitmapTextNode _second_chance_txt;

        #endregion

        public SecondChanceBffBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRewardViewFactory rewardViewFactory)
            : base(rootNode, contentManager, rewardViewFactory) { }

        /// <summary>
        /// The reward view for the collection item is added here and sized to this node's bounds.
        /// </summary>
        protected override ContainerNode Placeholder => _shadowcard_ph;
        protected override Action Show => Second_chance_On;

        protected override void SetText(string text)
        {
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
            _second_chance = _rootNode.FindById<ControlNode>("second_chance");
            _shadowcard_ph = _second_chance.FindById<ContainerNode>("shadowcard_ph");
            // The text node is resolved as a MultilineBitmapTextNode, so the node with this id in
            // the BFF scene has to be of that type.
            _second_chance_txt = _second_chance.FindById<MultilineBitmapTextNode>("second_chance_txt");
            base.InitializeComponents();
        }
    }
}
