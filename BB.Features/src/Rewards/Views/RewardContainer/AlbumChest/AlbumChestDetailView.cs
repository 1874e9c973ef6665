/*
 * Drives the detail panel of an album chest reward. InitializeComponents looks up the chest node
 * and its children by id, then Configure sets the star row from the reward's rarity, shows or
 * hides the gap before the description, and writes the description and title texts. Configure
 * reads fields that only InitializeComponents assigns, so it must run after initialization. Every
 * visual change is an event sent to a node's state machine, and each state has one sync wrapper
 * and one awaitable wrapper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Content;
using PackageAttributes;

namespace BB.Features.Rewards.Views.RewardContainer.AlbumChest
{
    /// <summary>
    /// Ties this view to the chest_info.object scene resource in the builtin rewards elements
    /// package; InitializeComponents looks up its node ids.
    /// </summary>
    [SceneResourceAttribute("builtin/features/elements/rewards", "chest_info.object")]
    public class AlbumChestDetailView : UiControl, IAlbumChestDetailView
    {
        /// <summary>
        /// Parent node; every other field is looked up beneath it rather than from the root.
        /// </summary>
        private ControlNode _chest;
        private ControlNode _stars_right;
        private ControlNode _text_gap;
        private BitmapTextNode _tf_layout;
        private TtfTextNode _tf_title;

        /// <summary>
        /// Maps each rarity to the wrapper that sends the matching star state, so Configure can
        /// choose the star state with one lookup.
        /// </summary>
        private readonly Dictionary<RewardRarity, System.Action> _rightViewRaritySelector;
        public AlbumChestDetailView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Absent sends set_0 and each higher rarity moves one step up, so UltraRare sends
            // set_5. A rarity missing from this map makes the Configure lookup throw
            // KeyNotFoundException.
            _rightViewRaritySelector = new Dictionary<RewardRarity, System.Action>
            {
                [RewardRarity.Absent] = Stars_right_Set0,
                [RewardRarity.Common] = Stars_right_Set1,
                [RewardRarity.Uncommon] = Stars_right_Set2,
                [RewardRarity.Rare] = Stars_right_Set3,
                [RewardRarity.VeryRare] = Stars_right_Set4,
                [RewardRarity.UltraRare] = Stars_right_Set5
            };
        }

        public void Configure(RewardContainerOptions options, RewardDestination rewardDestination)
        {
            // Example: options.Rarity of Rare invokes Stars_right_Set3, which sends set_3 to the
            // stars node.
            _rightViewRaritySelector[options.Rarity]();

            // An empty description hides the gap and also clears the text node, so text from an
            // earlier Configure call does not stay on screen.
            if (options.Description.IsNullOrEmpty())
            {
                _text_gap.ToState("hide_gap");
                _tf_layout.ChangeText(string.Empty);
            }
            else
            {
                _text_gap.ToState("show_gap");
                _tf_layout.ChangeText(options.Description);
            }

            // A null title is shown as an empty string rather than passed on to ChangeText.
            _tf_title.ChangeText(options.Title ?? string.Empty);
        }

        #region States
        #region Stars_right

            #region State "set_1"

            /// <summary>
            /// Sends the event at once without waiting; the _Async twin below awaits SendEventAsync
            /// for the same node and event.
            /// </summary>
            private void Stars_right_Set1()
            {
                _stars_right.StateMachine.SendEvent("set_1");
            }

            private async Task Stars_right_Set1_Async()
            {
                await SendEventAsync(_stars_right, "set_1");
            }

            #endregion
            #region State "set_2"

            private void Stars_right_Set2()
            {
                _stars_right.StateMachine.SendEvent("set_2");
            }

            private async Task Stars_right_Set2_Async()
            {
                await SendEventAsync(_stars_right, "set_2");
            }

            #endregion
            #region State "set_3"

            private void Stars_right_Set3()
            {
                _stars_right.StateMachine.SendEvent("set_3");
            }

            private async Task Stars_right_Set3_Async()
            {
                await SendEventAsync(_stars_right, "set_3");
            }

            #endregion
            #region State "set_4"

            private void Stars_right_Set4()
            {
                _stars_right.StateMachine.SendEvent("set_4");
            }

            private async Task Stars_right_Set4_Async()
            {
                await SendEventAsync(_stars_right, "set_4");
            }

            #endregion
            #region State "set_5"

            private void Stars_right_Set5()
            {
                _stars_right.StateMachine.SendEvent("set_5");
            }

            private async Task Stars_right_Set5_Async()
            {
                await SendEventAsync(_stars_right, "set_5");
            }

            #endregion
            #region State "set_0"

            private void Stars_right_Set0()
            {
                _stars_right.StateMachine.SendEvent("set_0");
            }

            private async Task Stars_right_Set0_Async()
            {
                await SendEventAsync(_stars_right, "set_0");
            }

            #endregion
            #region State "set_6"

            private void Stars_right_Set6()
            {
                _stars_right.StateMachine.SendEvent("set_6");
            }

            private async Task Stars_right_Set6_Async()
            {
                await SendEventAsync(_stars_right, "set_6");
            }

            #endregion
        #endregion
        #region Text_gap

            #region State "hide_gap"

            /// <summary>
            /// These wrappers send the same hide_gap and show_gap events that Configure sends
            /// directly on _text_gap by string.
            /// </summary>
            private void Text_gap_HideGap()
            {
                _text_gap.StateMachine.SendEvent("hide_gap");
            }

            private async Task Text_gap_HideGap_Async()
            {
                await SendEventAsync(_text_gap, "hide_gap");
            }

            #endregion
            #region State "show_gap"

            private void Text_gap_ShowGap()
            {
                _text_gap.StateMachine.SendEvent("show_gap");
            }

            private async Task Text_gap_ShowGap_Async()
            {
                await SendEventAsync(_text_gap, "show_gap");
            }

            #endregion
        #endregion
        #endregion

        protected override void InitializeComponents()
        {
            // Order matters: _chest is found first because the other four nodes are searched
            // inside it.
            _chest = _rootNode.FindById<ControlNode>("chest");
            _stars_right = _chest.FindById<ControlNode>("stars_right");
            _text_gap = _chest.FindById<ControlNode>("text_gap");
            _tf_layout = _chest.FindById<BitmapTextNode>("tf_layout");
            _tf_title = _chest.FindById<TtfTextNode>("tf_title");

            // The fields are assigned before the base initialization runs.
            base.InitializeComponents();
        }
    }
}
