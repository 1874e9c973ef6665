/*
 * Template for showing a garden rules popup. A subclass supplies the asset path and can adjust the
 * showing options. It also gets a hook that receives the close result. ExecuteAsync builds a
 * showing behavior whose show and hide steps call into the popup, lets the subclass tune it,
 * creates and shows the popup, then calls the hook.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.UI.ShowingBehavior;

namespace BB.Features.Chef.Popup.Garden.Rules.Common {
	internal abstract class ShowChefGardenRulesPopupCommandBase {
		private readonly IShowPopupCommand _showPopupCommand;

		protected ShowChefGardenRulesPopupCommandBase(IShowPopupCommand showPopupCommand) {
			_showPopupCommand = showPopupCommand;
		}

		protected abstract string GetRulesPopupPath();

		public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token) {
			// Starts null and is set by the creation callback. The lambdas below read it only when
			// the behavior runs them, by which point the popup exists.
			IChefGardenRulesPopup popup = null;
			var showingBehavior = new ChefGenericShowingBehavior(
				() => popup.ShowAsync(),
				() => popup.HideAsync()
				);
			// Must run before the popup is created, so the chosen options apply to this showing.
			SetupShowingBehavior(showingBehavior);
			var result = await _showPopupCommand.CreateAndShowPopupAsync<IChefGardenRulesPopup, ChefGardenRulesPopupCloseResult>(
					GetRulesPopupPath(), viewContext, token, p => popup = p, showingBehavior);

			// The hook is skipped when the token was cancelled or the result did not complete.
			// Otherwise it gets the close result.
			if (!token.IsCancellationRequested && result.IsCompleted) {
				OnPopupShown(result.Result, viewContext, token);
			}
		}

		/// <summary>
		/// By default the common bottom panel is shown while the popup is up and hidden again
		/// afterwards.
		/// </summary>
		protected virtual void SetupShowingBehavior(ChefGenericShowingBehavior showingBehavior) {
			showingBehavior.ShowOptions = ShowingBehaviorOptions.ShowCommonBottomPanel |
			                              ShowingBehaviorOptions.ChangeStandaloneBackground |
			                              ShowingBehaviorOptions.HideWindowShowItems;
			showingBehavior.HideOptions = ShowingBehaviorOptions.HideCommonBottomPanel;
		}

		protected virtual void OnPopupShown(ChefGardenRulesPopupCloseResult result, IViewContext viewContext, CancellationToken token) {
		}
	}
}
