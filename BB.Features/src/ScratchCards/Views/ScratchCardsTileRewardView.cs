/*
 * Shows the reward on a scratch-card tile by switching the "rewards" control between named states.
 * SetData stores the card model and number and picks the starting state, which Reset restores and
 * PlayMatchAsync extends with "_match". The card number has to be set first because state names
 * can depend on it, and every name is checked against the state machine.
 */
namespace BB.Features.ScratchCards.Views
{
	using System;
	using System.Collections.Generic;
	using BB.Assets;
	using BB.Features.ScratchCards.Models;
	using BB.MonosyneExt;
	using BB.MonosyneExt.Utils;
	using Monosyne.Content;
	using Monosyne.Scene.Components;
	using Monosyne.Scene.V3;
	using System.Threading.Tasks;

	internal class ScratchCardsTileRewardView : UiControl, IScratchCardsTileRewardView
	{
		private readonly IControlComponentHolder _rewardControl;
		private readonly ContainerNode _itemPlaceholder;

		private static readonly Dictionary<string, string> StatesFormatsMap = new Dictionary<string, string>
		{
			["super"] = "super_{0}",
			["progressive"] = "progressive_{0}"
		};

		private ScratchCardsCardEntityModel _model;
		private int _cardNumber;

		public ScratchCardsTileRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_rewardControl = _rootNode.FindById<IControlComponentHolder>("rewards");
			_itemPlaceholder = _rootNode.FindById<ContainerNode>("item_ph");
		}

		public void SetData(ScratchCardsCardEntityModel model, int cardNumber)
		{
			_model = model;
			_cardNumber = cardNumber;
			_rewardControl.ToState(GetStateName(_model.TypeTag));
		}

		/// <summary>
		/// Switches to the fixed "item" state regardless of the card's type tag.
		/// </summary>
		public void AddItemView(IContentView view)
		{
			_rewardControl.ToState("item");
			_itemPlaceholder.AddWithScaling(view);
		}

		public Task PlayMatchAsync()
		{
			// For example, a "progressive" tag on card 1 gives "progressive_1_match"; only the
			// name without the suffix is checked to exist.
			string name = GetStateName(_model.TypeTag) + "_match";
			return _rewardControl.ToStateAsync(name);
		}

		public void Reset()
		{
			_rewardControl.ToState(GetStateName(_model.TypeTag));
		}

		/// <summary>
		/// Tags "super" and "progressive" get the card number appended (card 2 gives "super_2");
		/// other tags are used unchanged as the state id.
		/// </summary>
		private string GetStateName(string stateName)
		{
			if (StatesFormatsMap.TryGetValue(stateName, out string outValue))
			{
				stateName = string.Format(outValue, _cardNumber);
			}
			if (_rewardControl.StateMachine.FindStateById(stateName) == null)
			{
				// Throws when the resolved state is missing, so an unconfigured tag fails at
				// SetData rather than showing a wrong state.
				throw new ArgumentNullException(stateName, $"ScratchCards: unable to find configured {stateName} in resources");
			}
			return stateName;
		}
	}
}
