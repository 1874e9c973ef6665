using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Models.Rewards;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Rewards.Views.RewardContainer.AlbumChest
{
    /// <summary>
    /// View for the mystery chest scene; shows reward rarity as a star level and can switch the
    /// chest to full size.
    /// </summary>
    [SceneResource("builtin/features/elements/rewards", "mystery_chest.object")]
    public class AlbumChestView : UiControl, ISimpleAlbumChestView
    {
        /// <summary>
        /// Maps each rarity to the star event it sends; a rarity missing from this map makes
        /// Configure throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<RewardRarity, Action> _raritySelector;

        private ControlNode _chest_mystery;
        private ControlNode _stars_center;
        public AlbumChestView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Absent maps to zero stars and UltraRare to five, so set_6 is never chosen through
            // this map.
            _raritySelector = new Dictionary<RewardRarity, Action>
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
            // Stars are set first for every rarity, including Absent, so the star state always
            // matches the options.
            _raritySelector[options.Rarity]();
            
            // Full size is only requested for a real reward on the round summary; Absent rewards
            // and other destinations leave the chest in its current state.
            if (options.Rarity != RewardRarity.Absent && rewardDestination == RewardDestination.RoundSummary)
                Chest_mystery_FullSize();
        }

        /// <summary>
        /// Sends 'default_chest' to 'chest_mystery'.
        /// </summary>
        private void Chest_mystery_DefaultChest()
        {
            _chest_mystery.StateMachine.SendEvent("default_chest");
        }

        /// <summary>
        /// Sends 'default_chest' to 'chest_mystery'.
        /// </summary>
		private System.Threading.Tasks.Task Chest_mystery_DefaultChest_Async() 
		{
			return SendEventAsync(_chest_mystery, "default_chest");
		}

        /// <summary>
        /// Sends 'full_size' to 'chest_mystery'.
        /// </summary>
        private void Chest_mystery_FullSize()
        {
            _chest_mystery.StateMachine.SendEvent("full_size");
        }

        /// <summary>
        /// Sends 'full_size' to 'chest_mystery'.
        /// </summary>
		private System.Threading.Tasks.Task Chest_mystery_FullSize_Async() 
		{
			return SendEventAsync(_chest_mystery, "full_size");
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
        /// Both nodes must be found before Configure runs, because Configure sends events through
        /// them.
        /// </summary>
        protected override void InitializeComponents()
        {
            _chest_mystery = _rootNode.FindById<ControlNode>("chest_mystery");
            // stars_center is looked up inside chest_mystery, not the root, so it has to stay a
            // descendant of that node in the scene.
            _stars_center = _chest_mystery.FindById<ControlNode>("stars_center");

            // Fields are assigned before the base runs, so anything the base does during
            // initialization can already use them.
            base.InitializeComponents();
        }
    }
}
