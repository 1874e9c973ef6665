/*
 * Runs the benefits tooltip of one content item: it listens to the item's view model, picks size,
 * tier type and lock states from it, and feeds the benefits table model into a table node supplied
 * by the caller. When more benefits exist than the fixed sizes hold, up and down buttons step the
 * table by one item height, and their visibility is rechecked after each click and each scroll
 * position change. SetData may be called again with another model; it unsubscribes from the
 * previous one first.
 */
using System.Threading.Tasks;
using BB.Features.Infra;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
	internal class ChefTiersMapPopupBenefitsTooltipComponent
	{
		/// <summary>
		/// Up to this many benefits use a fixed "size_N" state; more switch to "size_scroll".
		/// </summary>
		private const int BenefitsTooltipCapacity = 3;
		private const string TooltipAnimationNodeId = "tooltip_animation";
		private readonly IControlComponentHolder _benefitsTooltipStates;
		private readonly AbstractButtonNode _benefitScrollUpButton;
		private readonly AbstractButtonNode _benefitScrollDownButton;

		private readonly ContainerNode _benefitsTableNodePlaceholder;
		private readonly TableNode _benefitsTableNode;
		/// <summary>
		/// One scroll step is the height of the "benefit_tooltip_item_size" node.
		/// </summary>
		private readonly int _scrollDistance;
		private readonly ContainerNode _benefitsTooltipContainer;
		private readonly AbstractTextRendererNode _tierPointsText;
		private readonly IControlComponentHolder _tooltipAnimationStates;
		public AbstractNode TooltipContent { get; }

		/// <summary>
		/// These flags mirror the buttons' current visibility, so UpdateScrollButtonsState changes
		/// a state only when visibility flips.
		/// </summary>
		private bool _showScrollUpButton = false;
		private bool _showScrollDownButton = false;
		/// <summary>
		/// Decides whether visible scroll buttons use the "up" or "up_dis" state.
		/// </summary>
		private bool _isTierCompleted = false;

		private ChefTiersMapPopupContentItemViewModel _viewModel;

		public ChefTiersMapPopupBenefitsTooltipComponent(ContainerNode rootNode, TableNode benefitsTableNode)
		{
			_benefitsTableNode = benefitsTableNode;

			TooltipContent = rootNode.FindByIdAndVerify<AbstractNode>(TooltipAnimationNodeId);
			_scrollDistance = rootNode.FindByIdAndVerify<AbstractNode>("benefit_tooltip_item_size").BoundingRect.Height;
			_tooltipAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(TooltipAnimationNodeId);
			_benefitsTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("benefits_tooltip");
			_benefitsTooltipContainer = rootNode.FindByIdAndVerify<ContainerNode>("benefits_tooltip");
			_benefitScrollUpButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("up_btn");
			_benefitScrollDownButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("down_btn");
			_tierPointsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tier_pt_next");

			_benefitScrollUpButton.Clicked += OnBenefitScrollUpButtonClicked;
			_benefitScrollDownButton.Clicked += OnBenefitScrollDownButtonClicked;

			_benefitsTableNodePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("tt_ph");
			_benefitsTableNodePlaceholder.AddChild(_benefitsTableNode);

			_benefitsTableNode.ScrollBehaviour.ChangePosition += OnChangeScrollPosition;
		}

		public void SetData(ChefTiersMapPopupContentItemViewModel model)
		{
			// Unsubscribing first keeps the old model's events from driving this tooltip once it
			// is reused.
			if (_viewModel != null)
			{
				_viewModel.CurrentTierLevelUpAnimationTriggered -= OnCurrentTierLevelUpAnimationTriggered;
				_viewModel.BenefitsTooltipVisibilityChangeTriggered -= UpdateBenefitsTooltip;
				_viewModel.NextTierLevelUpAnimationTriggered -= OnNextTierLevelUpAnimationTriggered;
			}

			_viewModel = model;
			_viewModel.CurrentTierLevelUpAnimationTriggered += OnCurrentTierLevelUpAnimationTriggered;
			_viewModel.BenefitsTooltipVisibilityChangeTriggered += UpdateBenefitsTooltip;
			_viewModel.NextTierLevelUpAnimationTriggered += OnNextTierLevelUpAnimationTriggered;

			UpdateBenefitsTooltip();
		}

		private void UpdateBenefitsTooltip()
		{
			_isTierCompleted = _viewModel.IsTierCompleted;
			if (_viewModel.IsBenefitsTooltipVisible)
			{
				_tierPointsText.SetText(_viewModel.Tier.PointsTarget.ToCommaSeparatedString());

				var tableModel = _viewModel.Benefits;
				// With 2 benefits the state is "size_2" and events are blocked; with 4,
				// "size_scroll" is used, events pass through and the down button shows.
				if (tableModel.ItemsCount <= BenefitsTooltipCapacity)
				{
					_benefitsTooltipContainer.BlockEvents = true;
					_benefitsTooltipStates.ToState($"size_{tableModel.ItemsCount}");
					SetScrollDownButtonVisibility(false);
				}
				else
				{
					_benefitsTooltipContainer.BlockEvents = false;
					_benefitsTooltipStates.ToState("size_scroll");
					SetScrollDownButtonVisibility(true);
				}

				// Tier type state comes from the tier id, for example "type_5" for id 5.
				_benefitsTooltipStates.ToState($"type_{_viewModel.Tier.Id}");

				if (_isTierCompleted)
				{
					// Completed tiers use "unlocked_first" at position 0 and "unlocked" elsewhere;
					// locked ones use "locked_lvlup" in level-up mode.
					_tooltipAnimationStates.ToState($"{(_viewModel.PositionIndex == 0 ? "unlocked_first" : "unlocked")}");
				}
				else
				{
					_tooltipAnimationStates.ToState($"{(_viewModel.IsTierLevelUpMode ? "locked_lvlup" : "locked")}");
				}

				// Each refresh hides the up button; UpdateScrollButtonsState shows it again once
				// the offset goes above zero.
				SetScrollUpButtonVisibility(false);

				// The table's rect is copied from the placeholder after the size states are
				// applied, and only then is the data model assigned.
				_benefitsTableNode.BoundingRect = _benefitsTableNodePlaceholder.BoundingRect;
				_benefitsTableNode.DataModel = tableModel;
			}
			else
			{
				_benefitsTooltipStates.ToState("hide");
			}
		}

		public Task BlinkAsync()
		{
			return _tooltipAnimationStates.ToStateAsync("blink_anim");
		}

		private void OnNextTierLevelUpAnimationTriggered()
		{
			_tooltipAnimationStates.ToState("anim_next");
		}

		private async void OnCurrentTierLevelUpAnimationTriggered()
		{
			// Reports the end to the view model only after the "anim" state has finished.
			await _tooltipAnimationStates.ToStateAsync("anim");
			_viewModel.RaiseCurrentTierLevelUpAnimationEnded();
		}

		private void OnBenefitScrollDownButtonClicked()
		{
			// Any running scroll is cancelled first so it does not fight the button's ScrollTo.
			_benefitsTableNode.ScrollBehaviour.Cancel();
			// With offset 0, step 80, content height 400 and table height 240 the limit is 160:
			// clicks give 80, then 160, then stay clamped at 160.
			var y = ProcessBounds(_benefitsTableNode.ContentOffset.Y + _scrollDistance);

			_benefitsTableNode.ScrollTo(new Vector2D(_benefitsTableNode.ContentOffset.X, y));
			UpdateScrollButtonsState(y);
		}

		private void OnBenefitScrollUpButtonClicked()
		{
			_benefitsTableNode.ScrollBehaviour.Cancel();
			var y = ProcessBounds(_benefitsTableNode.ContentOffset.Y - _scrollDistance);

			_benefitsTableNode.ScrollTo(new Vector2D(_benefitsTableNode.ContentOffset.X, y));
			UpdateScrollButtonsState(y);
		}

		private void OnChangeScrollPosition(Vector2D position)
		{
			UpdateScrollButtonsState(position.Y);
		}

		private float ProcessBounds(float position)
		{
			// The upper bound is how far the content can move before its bottom edge reaches the
			// table's bottom.
			return MathHelper.Clamp(position,
				0, _benefitsTableNode.ContentSize.Height - _benefitsTableNode.BoundingRect.Height);
		}

		/// <summary>
		/// At scrollY 0 the up button hides; at the limit the down button hides; anywhere between,
		/// both show.
		/// </summary>
		private void UpdateScrollButtonsState(float scrollY)
		{
			if (scrollY <= 0 && _showScrollUpButton)
			{
				SetScrollUpButtonVisibility(false);
			}
			else if (scrollY > 0 && !_showScrollUpButton)
			{
				SetScrollUpButtonVisibility(true);
			}

			var scrollLimit = _benefitsTableNode.ContentSize.Height - _benefitsTableNode.BoundingRect.Height;
			if (scrollY >= scrollLimit && _showScrollDownButton)
			{
				SetScrollDownButtonVisibility(false);
			}
			else if (scrollY < scrollLimit && !_showScrollDownButton)
			{
				SetScrollDownButtonVisibility(true);
			}
		}

		/// <summary>
		/// A visible button uses "up" only when the tier is completed, otherwise "up_dis".
		/// </summary>
		private void SetScrollUpButtonVisibility(bool isVisible)
		{
			_showScrollUpButton = isVisible;
			if (isVisible)
			{
				_benefitScrollUpButton.ToState(_isTierCompleted ? "up" : "up_dis");
			}
			else
			{
				_benefitScrollUpButton.ToState("hidden");
			}
		}

		private void SetScrollDownButtonVisibility(bool isVisible)
		{
			_showScrollDownButton = isVisible;
			if (isVisible)
			{
				_benefitScrollDownButton.ToState(_isTierCompleted ? "up" : "up_dis");
			}
			else
			{
				_benefitScrollDownButton.ToState("hidden");
			}
		}
	}
}
