/*
 * Points the player at the slots node with a tooltip. A dedicated render node on the canvas
 * highlights the slots while the tooltip resource loads. The tooltip is then shown, an impression
 * is sent to analytics, and the command waits until the tooltip is hidden or the token fires. The
 * highlight node is removed from the canvas when the load is cancelled, or after hiding if the
 * token has not fired; in every case it is disposed when the using block ends.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Menu
{
	public class ShowSlotsNewLocationTooltipCommand : IShowSlotsNewLocationTooltipCommand
	{
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IMenuPanelPathResolver _pathResolver;
		private readonly Analytics.IMenuPanelAnalytics _menuPanelAnalytics;

		public ShowSlotsNewLocationTooltipCommand(ICreateResourceCommand createResourceCommand, IMenuPanelPathResolver pathResolver, Analytics.IMenuPanelAnalytics menuPanelAnalytics)
		{
			_createResourceCommand = createResourceCommand;
			_pathResolver = pathResolver;
			_menuPanelAnalytics = menuPanelAnalytics;
		}

		public async Task ExecuteAsync(ContainerNode canvas, ContainerNode slots, CancellationToken token)
		{
			using (var renderNode = new DedicatedRenderNode(canvas.Game))
			using (renderNode.Highlight(slots))
			{
				canvas.AddChild(renderNode);

				var operationResult = await _createResourceCommand.ExecuteAsync<Views.ISlotsNewLocationTooltip>(_pathResolver.GetSlotsNewLocationTooltipPath(), BB.Features.Resources.Remote.Models.DownloadSettings.Default, token);

				// On a cancelled load or token, remove the highlight and dispose any tooltip that
				// did load before leaving.
				if (operationResult.IsCancelled || token.IsCancellationRequested)
				{
					canvas.RemoveChild(renderNode, ComponentRemoveMode.Dispose);
					operationResult.DisposeIfCompleted();

					return;
				}

				// The tooltip is disposed as soon as it has been hidden or the wait was cancelled.
				using (var tooltip = operationResult.Result)
				{
					tooltip.Show(slots);
					_menuPanelAnalytics.SendSlotsTooltipImpression();

					// Completes when the tooltip raises Hidden or when the token is cancelled, and
					// the handler is detached either way.
					await TaskUtils.FromEventSafe(a => tooltip.Hidden += a,
						a => tooltip.Hidden -= a, token);
				}

				// After cancellation the node is not removed here and is only disposed by the
				// outer using.
				if (!token.IsCancellationRequested)
				{
					canvas.RemoveChild(renderNode, ComponentRemoveMode.Dispose);
				}
			}
		}
	}
}
