/*
 * Displays a separator row between participant groups: its number, a description and a set of
 * rewards drawn through a rewards component. SetData with tag 0 writes the number and description
 * and hands the rewards to the setup command; any other tag leaves the row unchanged. The
 * background is added through a one-shot factory call. The nodes used here are found by id in
 * InitializeComponents, except the rewards container, which the constructor wraps directly from
 * the root.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.PlayerTournament.Tabs.Participants.Models;
using BB.Features.Rewards.Command;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.PlayerTournament.Tabs.Participants.Views
{
    [PackageAttributes.SceneResource("external/features/tournament/popups", "separate_line.object")]
    internal class SeparatorTemplateView : UiControl, ISeparatorTemplateView
    {
        /// <summary>
        /// Fills the rewards component from a model's reward array on each data bind.
        /// </summary>
        private readonly ISimpleSetupRewardsCommand _simpleSetupRewardsCommand;

        private readonly IRewardsComponent _rewardsComponent;

        private ControlNode _bg_ph;
        private TtfTextNode2 _prize_cat;
        private ControlNode _layout_separate_line;
        private BoundsLayoutElementNode _reward_cont;
        private TextLayoutElementNode _le_descriotion;
        private ControlNode _rewards_states;
        private TtfTextNode2 _description;
        private TtfTextNode2 _reward_text_tf_2;
        private ContainerNode _reward_ph_2;
        private ControlNode _plus_1;
        private TtfTextNode2 _reward_text_tf_1;
        private ContainerNode _reward_ph_1;
        private ControlNode _plus_0;
        private TtfTextNode2 _reward_text_tf_0;
        private ContainerNode _reward_ph_0;

        public SeparatorTemplateView(ContainerNode rootNode,
            ISimpleSetupRewardsCommand simpleSetupRewardsCommand,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _simpleSetupRewardsCommand = simpleSetupRewardsCommand;

            // This searches from the root for the same reward_cont id that InitializeComponents
            // later resolves into _reward_cont.
            _rewardsComponent = rootNode.FindAndWrapWithRewardsComponent("reward_cont");

            Views = new ContainerNode[] {_rootNode};
        }

        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize => _rootNode.BoundingRect.Size();

        /// <summary>
        /// Separator rows have no tag animations, so any animation tag returns here without
        /// changes.
        /// </summary>
        public void SetData(SeparatorViewModel model, int tag = 0)
        {
            if (tag != 0)
            {
                return;
            }

            _prize_cat.SetText((model.Number).ToString());
            _description.SetText(model.Description);
            // The command receives the component and the model's rewards array as given, so the
            // array's length and content are handled by the command.
            _simpleSetupRewardsCommand.Execute(_rewardsComponent, model.Rewards);
        }

        /// <summary>
        /// The background view is built and added at once on each call, so calling this more than
        /// once stacks another child in the placeholder.
        /// </summary>
        public void SetSeparatorBackgroundViewFactory(Func<IContentView> viewFactory)
        {
            _bg_ph.AddChild(viewFactory.Invoke());
        }

        #region Animations

        /// <summary>
        /// Layout events choose among the reward_le, text_le and joker_le states of the separator
        /// line layout. Each event has a fire-and-forget form and an awaitable Task form.
        /// </summary>
        private void Layout_separate_line_RewardLe()
        {
            _layout_separate_line.StateMachine.SendEvent("reward_le");
        }

        private Task Layout_separate_line_RewardLe_Async()
        {
            return SendEventAsync(_layout_separate_line, "reward_le");
        }


        private void Layout_separate_line_TextLe()
        {
            _layout_separate_line.StateMachine.SendEvent("text_le");
        }

        private Task Layout_separate_line_TextLe_Async()
        {
            return SendEventAsync(_layout_separate_line, "text_le");
        }


        private void Layout_separate_line_JokerLe()
        {
            _layout_separate_line.StateMachine.SendEvent("joker_le");
        }

        private Task Layout_separate_line_JokerLe_Async()
        {
            return SendEventAsync(_layout_separate_line, "joker_le");
        }


        /// <summary>
        /// The count_1 to count_3 and hide events target the rewards_states node, which holds three
        /// reward text and placeholder slots.
        /// </summary>
        private void Rewards_states_Count1()
        {
            _rewards_states.StateMachine.SendEvent("count_1");
        }

        private Task Rewards_states_Count1_Async()
        {
            return SendEventAsync(_rewards_states, "count_1");
        }


        private void Rewards_states_Count2()
        {
            _rewards_states.StateMachine.SendEvent("count_2");
        }

        private Task Rewards_states_Count2_Async()
        {
            return SendEventAsync(_rewards_states, "count_2");
        }


        private void Rewards_states_Count3()
        {
            _rewards_states.StateMachine.SendEvent("count_3");
        }

        private Task Rewards_states_Count3_Async()
        {
            return SendEventAsync(_rewards_states, "count_3");
        }


        private void Rewards_states_Hide()
        {
            _rewards_states.StateMachine.SendEvent("hide");
        }

        private Task Rewards_states_Hide_Async()
        {
            return SendEventAsync(_rewards_states, "hide");
        }


        /// <summary>
        /// The plus_0 and plus_1 nodes inside rewards_states each switch between default and
        /// visible states.
        /// </summary>
        private void Plus_1_Default()
        {
            _plus_1.StateMachine.SendEvent("default");
        }

        private Task Plus_1_Default_Async()
        {
            return SendEventAsync(_plus_1, "default");
        }


        private void Plus_1_Visible()
        {
            _plus_1.StateMachine.SendEvent("visible");
        }

        private Task Plus_1_Visible_Async()
        {
            return SendEventAsync(_plus_1, "visible");
        }


        private void Plus_0_Default()
        {
            _plus_0.StateMachine.SendEvent("default");
        }

        private Task Plus_0_Default_Async()
        {
            return SendEventAsync(_plus_0, "default");
        }


        private void Plus_0_Visible()
        {
            _plus_0.StateMachine.SendEvent("visible");
        }

        private Task Plus_0_Visible_Async()
        {
            return SendEventAsync(_plus_0, "visible");
        }

        #endregion

        /// <summary>
        /// Order matters because the lookups are nested. reward_cont and le_descriotion are
        /// searched inside layout_separate_line, rewards_states inside reward_cont, and the
        /// description, reward texts, placeholders and plus nodes inside those.
        /// </summary>
        protected override void InitializeComponents()
        {
            _bg_ph = _rootNode.FindById<ControlNode>("bg_ph");
            _prize_cat = _rootNode.FindById<TtfTextNode2>("prize_cat");
            _layout_separate_line = _rootNode.FindById<ControlNode>("layout_separate_line");
            _reward_cont = _layout_separate_line.FindById<BoundsLayoutElementNode>("reward_cont");
            _le_descriotion = _layout_separate_line.FindById<TextLayoutElementNode>("le_descriotion");
            _rewards_states = _reward_cont.FindById<ControlNode>("rewards_states");
            _description = _le_descriotion.FindById<TtfTextNode2>("description");
            _reward_text_tf_2 = _rewards_states.FindById<TtfTextNode2>("reward_text_tf_2");
            _reward_ph_2 = _rewards_states.FindById<ContainerNode>("reward_ph_2");
            _plus_1 = _rewards_states.FindById<ControlNode>("plus_1");
            _reward_text_tf_1 = _rewards_states.FindById<TtfTextNode2>("reward_text_tf_1");
            _reward_ph_1 = _rewards_states.FindById<ContainerNode>("reward_ph_1");
            _plus_0 = _rewards_states.FindById<ControlNode>("plus_0");
            _reward_text_tf_0 = _rewards_states.FindById<TtfTextNode2>("reward_text_tf_0");
            _reward_ph_0 = _rewards_states.FindById<ContainerNode>("reward_ph_0");
            base.InitializeComponents();
        }
    }
}
