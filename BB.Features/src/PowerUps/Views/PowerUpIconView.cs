/*
 * Power-up icon view bound to a built-in scene resource. InitializeComponents finds the power_ups
 * node, the amount node inside it and the tf_num text inside that. SetType first puts the icon
 * node into its base icon_powerups state, then sends the event for the given power-up type.
 * SetAmount switches the amount node to its show state and writes the number. Each private helper
 * sends one named event to a node's state machine. Plain helpers do it directly, and each _Async
 * twin goes through SendEventAsync and returns a Task.
 */
using BB.Assets;
using BB.Features.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Extensions;
using PackageAttributes;
using System.Threading.Tasks;
using BB.Features.PowerUps.Models;

namespace BB.Features.PowerUps.Views
{

	/// <summary>
	/// The scene for this view is loaded from this resource folder and object file.
	/// </summary>
	[SceneResourceAttribute("builtin/features/elements/power_ups", "power_ups.object")]
	public class PowerUpIconView : UiControl, IGenericPowerUpIconView
	{
		/// <summary>
		/// Null until InitializeComponents runs, so SetAmount and SetType rely on the view being
		/// initialized first.
		/// </summary>
		private ControlNode _power_ups;
		private ControlNode _amount;
		private BitmapTextNode _tf_num;
		public PowerUpIconView (ContainerNode rootNode, IHierarchicContentManager contentManager) : base (rootNode, contentManager)
		{
		}

		/// <summary>
		/// The amount node is shown before the text is set. The number is written with plain
		/// ToString, so 1500 appears as "1500" with no grouping.
		/// </summary>
		public void SetAmount(long amount)
		{
			Amount_Show();
			_tf_num.SetText(amount.ToString());
		}

		/// <summary>
		/// Power-up types not listed in the switch only receive icon_powerups. MoneySquare maps to
		/// the "coins" event and TreasureSquare to "treasure".
		/// </summary>
		public void SetType(PowerUpType type)
		{
			Power_ups_IconPowerups();
			switch (type)
			{
				case PowerUpType.SingleDaub:
					Power_ups_SingleDaub();
					break;
				case PowerUpType.DoubleDaub:
					Power_ups_DoubleDaub();
					break;
				case PowerUpType.MoneySquare:
					Power_ups_Coins();
					break;
				case PowerUpType.InstantWin:
					Power_ups_InstantWin();
					break;
				case PowerUpType.TreasureSquare:
					Power_ups_Treasure();
					break;
				case PowerUpType.DoubleXp:
					Power_ups_DoubleXp();
					break;
				case PowerUpType.DoubleWinnings:
					Power_ups_DoubleWinnings();
					break;
				case PowerUpType.SuperCharger:
					Power_ups_SuperCharger();
					break;
				case PowerUpType.TripleDaub:
					Power_ups_TripleDaub();
					break;
				case PowerUpType.CardShuffle:
					Power_ups_CardShuffle();
					break;
				case PowerUpType.ScatterDaub:
					Power_ups_ScatterDaub();
					break;
				case PowerUpType.WildDaub:
					Power_ups_WildDaub();
					break;
			}
		}


		private void Power_ups_IconPowerups ()
		{
			_power_ups.StateMachine.SendEvent("icon_powerups");		
		}
		private Task Power_ups_IconPowerups_Async ()
		{
			return this.SendEventAsync(_power_ups, "icon_powerups");
		}
		private void Power_ups_Coins ()
		{
			_power_ups.StateMachine.SendEvent("coins");		
		}
		private Task Power_ups_Coins_Async ()
		{
			return this.SendEventAsync(_power_ups, "coins");
		}
		private void Power_ups_SingleDaub ()
		{
			_power_ups.StateMachine.SendEvent("single_daub");		
		}
		private Task Power_ups_SingleDaub_Async ()
		{
			return this.SendEventAsync(_power_ups, "single_daub");
		}
		private void Power_ups_DoubleDaub ()
		{
			_power_ups.StateMachine.SendEvent("double_daub");		
		}
		private Task Power_ups_DoubleDaub_Async ()
		{
			return this.SendEventAsync(_power_ups, "double_daub");
		}
		private void Power_ups_TripleDaub ()
		{
			_power_ups.StateMachine.SendEvent("triple_daub");
		}
		private Task Power_ups_TripleDaub_Async ()
		{
			return this.SendEventAsync(_power_ups, "triple_daub");
		}
		private void Power_ups_InstantWin ()
		{
			_power_ups.StateMachine.SendEvent("instant_win");		
		}
		private Task Power_ups_InstantWin_Async ()
		{
			return this.SendEventAsync(_power_ups, "instant_win");
		}
		private void Power_ups_SuperCharger ()
		{
			_power_ups.StateMachine.SendEvent("super_charger");		
		}
		private Task Power_ups_SuperCharger_Async ()
		{
			return this.SendEventAsync(_power_ups, "super_charger");
		}
		private void Power_ups_DoubleXp ()
		{
			_power_ups.StateMachine.SendEvent("double_xp");		
		}
		private Task Power_ups_DoubleXp_Async ()
		{
			return this.SendEventAsync(_power_ups, "double_xp");
		}
		private void Power_ups_DoubleWinnings ()
		{
			_power_ups.StateMachine.SendEvent("double_winnings");		
		}
		private Task Power_ups_DoubleWinnings_Async ()
		{
			return this.SendEventAsync(_power_ups, "double_winnings");
		}
		private void Power_ups_ScatterDaub ()
		{
			_power_ups.StateMachine.SendEvent("scatter_daub");		
		}
		private Task Power_ups_ScatterDaub_Async ()
		{
			return this.SendEventAsync(_power_ups, "scatter_daub");
		}
		private void Power_ups_CardShuffle ()
		{
			_power_ups.StateMachine.SendEvent("card_shuffle");
		}
		private Task Power_ups_CardShuffle_Async ()
		{
			return this.SendEventAsync(_power_ups, "card_shuffle");
		}
		private void Power_ups_Detonator ()
		{
			_power_ups.StateMachine.SendEvent("detonator");		
		}
		private Task Power_ups_Detonator_Async ()
		{
			return this.SendEventAsync(_power_ups, "detonator");
		}
		private void Power_ups_Treasure ()
		{
			_power_ups.StateMachine.SendEvent("treasure");		
		}
		private Task Power_ups_Treasure_Async ()
		{
			return this.SendEventAsync(_power_ups, "treasure");
		}
		private void Power_ups_WildDaub ()
		{
			_power_ups.StateMachine.SendEvent("wild_daub");
		}
		private Task Power_ups_WildDaub_Async ()
		{
			return this.SendEventAsync(_power_ups, "wild_daub");
		}
		/// <summary>
		/// Returns the amount node to its default state.
		/// </summary>
		private void Amount_Default ()
		{
			_amount.StateMachine.SendEvent("default");		
		}
		private Task Amount_Default_Async ()
		{
			return this.SendEventAsync(_amount, "default");
		}
		private void Amount_Show ()
		{
			_amount.StateMachine.SendEvent("show");		
		}
		private Task Amount_Show_Async ()
		{
			return this.SendEventAsync(_amount, "show");
		}
		/// <summary>
		/// Each lookup searches inside the node found before it, so the scene must nest tf_num
		/// under amount and amount under power_ups. The fields are assigned before the base
		/// initialization runs.
		/// </summary>
		protected override void InitializeComponents ()
		{
			_power_ups = _rootNode.FindById<ControlNode>("power_ups");
			_amount = _power_ups.FindById<ControlNode>("amount");
			_tf_num = _amount.FindById<BitmapTextNode>("tf_num");
			base.InitializeComponents ();
		}
	}

}
