/*
 * Drives a chest scene object that shows a rarity as a star state, plus a title and a description
 * text. InitializeComponents finds the chest node and its three children by id. Configure then
 * writes the options into them: the rarity is turned into one of the stars_center state machine
 * events through a lookup table, and the two strings are pushed into the text nodes. Each star
 * event has a synchronous helper that sends it straight to the node's state machine, and an Async
 * twin that returns the task from SendEventAsync.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Rewards.Views.RewardContainer.AlbumChest
{
    /// <summary>
    /// The attribute ties this view to a scene object file in the rewards element folder, which
    /// supplies the nodes that InitializeComponents searches for.
    /// </summary>
    [SceneResource("builtin/features/elements/rewards", "bff_chest#.object")]
    public class BffAlbumChestView : UiControl, IBffAlbumChestView
    {
        /// <summary>
        /// Maps each of the six rarities to the star event it shows, from Absent to set_0 up to
        /// UltraRare to set_5; the table is built once in the constructor and only read afterwards.
        /// </summary>
        private readonly Dictionary<RewardRarity, Action> _centralViewRaritySelector;
        
        private ControlNode _chest;
        private BitmapTextNode _tf_title;
        private ControlNode _stars_center;
        private BitmapTextNode _tf_description;
        public BffAlbumChestView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _centralViewRaritySelector = new Dictionary<RewardRarity, Action>
            {
                [RewardRarity.Absent] = Stars_center_Set0,
                [RewardRarity.Common] = Stars_center_Set1,
                [RewardRarity.Uncommon] = Stars_center_Set2,
                [RewardRarity.Rare] = Stars_center_Set3,
                [RewardRarity.VeryRare] = Stars_center_Set4,
                [RewardRarity.UltraRare] = Stars_center_Set5,
            };
        }
        public void Configure(RewardContainerOptions options, RewardDestination rewardDestination)
        {
            // The dictionary indexer throws KeyNotFoundException for a rarity that is not in the
            // table; for example, Rare runs Stars_center_Set3, which sends set_3.
            _centralViewRaritySelector[options.Rarity]();

            // Each call passes the current description and title strings to ChangeText, whatever
            // the rarity was.
            _tf_description.ChangeText(options.Description);
            _tf_title.ChangeText(options.Title);
        }

        /// <summary>
        /// Sends 'set_0' to 'stars_center'.
        /// </summary>
        private void Stars_center_Set0()
        {
            _stars_center.StateMachine.SendEvent("set_0");
        }

        /// <summary>
        /// Sends 'set_0' to 'stars_center'.
        /// </summary>
		private System.Threading.Tasks.Task Stars_center_Set0_Async() 
		{
			// Unlike the synchronous helpers, this leaves the sending to the base class's
			// SendEventAsync and hands the caller a task to await.
			return SendEventAsync(_stars_center, "set_0");
		}

        /// <summary>
        /// Sends 'set_1' to 'stars_center'.
        /// </summary>
        private void Stars_center_Set1()
        {
            _stars_center.StateMachine.SendEvent("set_1");
        }

        /// <summary>
        /// Sends 'set_1' to 'stars_center'.
        /// </summary>
		private System.Threading.Tasks.Task Stars_center_Set1_Async() 
		{
			return SendEventAsync(_stars_center, "set_1");
		}

        /// <summary>
        /// Sends 'set_2' to 'stars_center'.
        /// </summary>
        private void Stars_center_Set2()
        {
            _stars_center.StateMachine.SendEvent("set_2");
        }

        /// <summary>
        /// Sends 'set_2' to 'stars_center'.
        /// </summary>
		private System.Threading.Tasks.Task Stars_center_Set2_Async() 
		{
			return SendEventAsync(_stars_center, "set_2");
		}

        /// <summary>
        /// Sends 'set_3' to 'stars_center'.
        /// </summary>
        private void Stars_center_Set3()
        {
            _stars_center.StateMachine.SendEvent("set_3");
        }

        /// <summary>
        /// Sends 'set_3' to 'stars_center'.
        /// </summary>
		private System.Threading.Tasks.Task Stars_center_Set3_Async() 
		{
			return SendEventAsync(_stars_center, "set_3");
		}

        /// <summary>
        /// Sends 'set_4' to 'stars_center'.
        /// </summary>
        private void Stars_center_Set4()
        {
            _stars_center.StateMachine.SendEvent("set_4");
        }

        /// <summary>
        /// Sends 'set_4' to 'stars_center'.
        /// </summary>
		private System.Threading.Tasks.Task Stars_center_Set4_Async() 
		{
			return SendEventAsync(_stars_center, "set_4");
		}

        /// <summary>
        /// Sends 'set_5' to 'stars_center'.
        /// </summary>
        private void Stars_center_Set5()
        {
            _stars_center.StateMachine.SendEvent("set_5");
        }

        /// <summary>
        /// Sends 'set_5' to 'stars_center'.
        /// </summary>
		private System.Threading.Tasks.Task Stars_center_Set5_Async() 
		{
			return SendEventAsync(_stars_center, "set_5");
		}

        /// <summary>
        /// Sends 'set_6' to 'stars_center'.
        /// </summary>
        private void Stars_center_Set6()
        {
            _stars_center.StateMachine.SendEvent("set_6");
        }

        /// <summary>
        /// Sends 'set_6' to 'stars_center'.
        /// </summary>
		private System.Threading.Tasks.Task Stars_center_Set6_Async() 
		{
			return SendEventAsync(_stars_center, "set_6");
		}

        /// <summary>
        /// Configure reads the fields assigned here, so these lookups must have run before it is
        /// called.
        /// </summary>
        protected override void InitializeComponents()
        {
            _chest = _rootNode.FindById<ControlNode>("chest");
            // The title, stars and description nodes are searched for under the chest node rather
            // than the root, so chest has to be found first.
            _tf_title = _chest.FindById<BitmapTextNode>("tf_title");
            _stars_center = _chest.FindById<ControlNode>("stars_center");
            _tf_description = _chest.FindById<BitmapTextNode>("tf_description");

            base.InitializeComponents();
        }
    }
}
