/*
 * Drives the described room-module chest panel. InitializeComponents looks up the chest, an
 * alignment layout inside it, and the star, description and title nodes inside that layout.
 * Configure then chooses a star state from the reward's rarity, aligns the layout left when a
 * description is present and centers it otherwise, and writes the texts. Configure uses fields
 * that only InitializeComponents assigns, so it must be called afterwards. All visual changes are
 * events sent to node state machines, each state having a sync wrapper and an awaitable wrapper.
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
    /// Associates the view with the brm_description_chest.object scene resource in the builtin
    /// rewards elements package; InitializeComponents searches its node ids.
    /// </summary>
    [SceneResourceAttribute("builtin/features/elements/rewards", "brm_description_chest.object")]
    public class AlbumChestRoomModuleDescribedView : UiControl, IAlbumChestRoomModuleDescridedView
    {
        private ControlNode _chest;
        /// <summary>
        /// Holds the left and center alignment states; stars, description and title are children
        /// found beneath this node.
        /// </summary>
        private ControlNode _alignment_layout;
        private ControlNode _stars_right;
        private BitmapTextNode _tf_layout;
        private TtfTextNode2 _tf_title_layout;

        /// <summary>
        /// Lookup from rarity to the sync star wrapper. Configure invokes the entry for the current
        /// reward.
        /// </summary>
        private readonly Dictionary<RewardRarity, System.Action> _rightViewRaritySelector;
        public AlbumChestRoomModuleDescribedView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Six entries, from Absent to set_0 through UltraRare to set_5. An unlisted rarity
            // makes the Configure indexer throw KeyNotFoundException.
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
            // Example: VeryRare invokes Stars_right_Set4, which sends set_4 to the stars node.
            _rightViewRaritySelector[options.Rarity]();

            // A missing description only centers the layout; _tf_layout is not cleared and keeps
            // any earlier text. A present description switches to left alignment and is written.
            if (options.Description.IsNullOrEmpty())
            {
                Alignment_layout_Center();
            }
            else
            {
                Alignment_layout_Left();
                _tf_layout.ChangeText(options.Description);
            }

            // Passes the title through unchanged, so a null title reaches ChangeText as null.
            _tf_title_layout.ChangeText(options.Title);
        }

        #region States
        #region Alignment_layout

            #region State "left"

            /// <summary>
            /// Sends the event without waiting; the _Async variant awaits SendEventAsync with the
            /// same node and event name.
            /// </summary>
            private void Alignment_layout_Left()
            {
                _alignment_layout.StateMachine.SendEvent("left");
            }

            private async Task Alignment_layout_Left_Async()
            {
                await SendEventAsync(_alignment_layout, "left");
            }

            #endregion
            #region State "center"

            private void Alignment_layout_Center()
            {
                _alignment_layout.StateMachine.SendEvent("center");
            }

            private async Task Alignment_layout_Center_Async()
            {
                await SendEventAsync(_alignment_layout, "center");
            }

            #endregion
        #endregion
        #region Stars_right

            #region State "set_1"

            /// <summary>
            /// Star wrappers send set_0 to set_6; only set_0 to set_5 are reachable through the
            /// rarity table.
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
        #endregion

        protected override void InitializeComponents()
        {
            _chest = _rootNode.FindById<ControlNode>("chest");
            // Lookups depend on order: alignment_layout comes from _chest, and the stars and both
            // text nodes come from alignment_layout, so each parent is assigned before its
            // children are searched.
            _alignment_layout = _chest.FindById<ControlNode>("alignment_layout");
            _stars_right = _alignment_layout.FindById<ControlNode>("stars_right");
            _tf_layout = _alignment_layout.FindById<BitmapTextNode>("tf_layout");
            _tf_title_layout = _alignment_layout.FindById<TtfTextNode2>("tf_title_layout");

            // Base initialization runs only after all five fields are assigned.
            base.InitializeComponents();
        }
    }
}
