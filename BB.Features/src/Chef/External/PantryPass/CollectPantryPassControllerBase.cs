/*
 * Shows a collect popup for a pantry pass reward and completes with the player's choice.
 * OnInitialize creates the popup through the subclass. OnStart wires the button and fast-show
 * events, sets up the popup, and awaits showing it until it closes, then completes with the stored
 * result. OnStop unhooks the handlers and OnDispose disposes the popup. The handlers record the
 * result before closing the popup, so Complete sees their choice.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Models.Rewards;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.Chef.External.PantryPass
{
	public abstract class CollectPantryPassControllerBase<TModel> : ControllerWithResultBase<CollectPantryPassResult> where TModel : PantryPassRewardOptionsModel
	{
		/// <summary>
		/// The reward model, the chef id used for paths and analytics, and whether the popup runs
		/// in fast mode.
		/// </summary>
		public class Parameters
		{
			public readonly TModel Model;
			public readonly int ChefId;
			public readonly bool IsFastMode;

			public Parameters(TModel model, int chefId, bool isFastMode = false)
			{
				Model = model;
				ChefId = chefId;
				IsFastMode = isFastMode;
			}
		}

		protected readonly Parameters ParametersModel;

		protected CollectPantryPassControllerBase(Parameters parameters, IShowPopupCommand showPopupCommand, IChefAnalytics chefAnalytics)
		{
			ParametersModel = parameters;
			_showPopupCommand = showPopupCommand;
			_chefAnalytics = chefAnalytics;
		}

		protected abstract ICollectPantryPassPopup CreatePopup();

		protected override void OnInitialize()
		{
			_popup = CreatePopup();
		}

		/// <summary>
		/// The handlers are attached before showing starts, so clicks and the fast-show end event
		/// are caught from the first frame.
		/// </summary>
		protected override async void OnStart()
		{
			_popup.CollectComponent.PickNowClicked += OnPickNowClicked;
			_popup.CollectComponent.PickLaterClicked += OnPickLaterClicked;
			_popup.ShowFastEnded += OnShowFastEnded;

			SetupPopup(_popup);
			await _showPopupCommand.ShowPopupAsync(this, _popup, new ChefGenericShowingBehavior(GetShowMethod(), GetHideMethod())
			{
				ShowOptions = ShowingBehaviorOptions.NoFade,
				HideOptions = ShowingBehaviorOptions.NoOverlay
			});
			// Complete runs only after the popup has closed, with whatever result the last handler
			// stored.
			Complete(_result);
		}

		protected override void OnStop()
		{
			_popup.CollectComponent.PickNowClicked -= OnPickNowClicked;
			_popup.CollectComponent.PickLaterClicked -= OnPickLaterClicked;
			_popup.ShowFastEnded -= OnShowFastEnded;
		}

		protected override void OnDispose()
		{
			_popup.Dispose();
		}

		protected virtual void SetupPopup(ICollectPantryPassPopup popup)
		{
			popup.CollectComponent.SetAmount(ParametersModel.Model.Amount);
			popup.CollectComponent.SetDuration(ParametersModel.Model.Duration);
		}

		/// <summary>
		/// Fast mode pairs ShowFastAsync, which plays the fly animation and closes the popup by
		/// itself, with HideFastAsync.
		/// </summary>
		private System.Func<System.Threading.Tasks.Task> GetShowMethod()
		{
			if (ParametersModel.IsFastMode)
			{
				return _popup.ShowFastAsync;
			}

			return _popup.ShowAsync;
		}

		private System.Func<System.Threading.Tasks.Task> GetHideMethod()
		{
			if (ParametersModel.IsFastMode)
			{
				return _popup.HideFastAsync;
			}

			return _popup.HideAsync;
		}

		/// <summary>
		/// When the fast fly animation finishes, the controller closes the popup as if Pick Later
		/// had been chosen.
		/// </summary>
		private void OnShowFastEnded()
		{
			_result = CollectPantryPassResult.PickLater;
			_popup.DoClose(Unit.Nothing);
		}

		/// <summary>
		/// The result is stored before DoClose, so the awaited show in OnStart ends with PickNow
		/// already set.
		/// </summary>
		private void OnPickNowClicked()
		{
			_result = CollectPantryPassResult.PickNow;
			_popup.DoClose(Unit.Nothing);

			_chefAnalytics.SendChefPantryPassPickNowButtonClicked(ParametersModel.ChefId);
		}

		private void OnPickLaterClicked()
		{
			_result = CollectPantryPassResult.PickLater;
			_popup.DoClose(Unit.Nothing);

			_chefAnalytics.SendChefPantryPassPickLaterButtonClicked(ParametersModel.ChefId);
		}

		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IChefAnalytics _chefAnalytics;
		private ICollectPantryPassPopup _popup;
		private CollectPantryPassResult _result;
	}
}
