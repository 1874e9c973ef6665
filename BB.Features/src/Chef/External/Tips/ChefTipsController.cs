/*
 * Shows the held tip models one after another through the show-tip command. Each completed result
 * goes to the result handler before the next tip starts. A show-tips cancellation event or the
 * controller's stop token ends the sequence through one linked token. After the loop returns, the
 * controller completes with Unit.Nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using Core;
using Monosyne;

namespace BB.Features.Chef.External.Tips
{
	public class ChefTipsController : ControllerWithResultBase
	{
		private readonly CancellationTokenSource _showTipsCancellationTokenSource = new CancellationTokenSource();
		
		private readonly IChefTipsEventsProducer _eventsProducer;
		private readonly IChefTipHolder _chefTipHolder;
		private readonly IChefTipResultHandler _tipResultHandler;
		private readonly IShowChefTipCommand _showTipCommand;
		
		public ChefTipsController(
			IChefTipsEventsProducer eventsProducer,
			IChefTipHolder chefTipHolder,
			IChefTipResultHandler tipResultHandler,
			IShowChefTipCommand showTipCommand)
		{
			_eventsProducer = eventsProducer;
			_chefTipHolder = chefTipHolder;
			_tipResultHandler = tipResultHandler;
			_showTipCommand = showTipCommand;
		}
		
		public override bool HasFastInitialization => true;

		protected override void OnInitialize() { }
		
		protected override async void OnStart()
		{
			_eventsProducer.ShowTipsCancellationRequested += OnShowTipsCancellationRequested;
			
			// Linking both tokens lets either the event or stopping the controller cancel the
			// current tip and the remaining loop. The linked source is disposed before Complete
			// runs.
			using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(_showTipsCancellationTokenSource.Token, StopToken))
			{
				await ShowTipsAsync(linkedCts.Token);
			}

			Complete(Unit.Nothing);
		}

		protected override void OnStop()
		{
			_eventsProducer.ShowTipsCancellationRequested -= OnShowTipsCancellationRequested;
		}
		
		protected override void OnDispose()
		{
			_showTipsCancellationTokenSource.Dispose();
		}
		
		private void OnShowTipsCancellationRequested()
		{
			_showTipsCancellationTokenSource.Cancel();
		}
		
		private async Task ShowTipsAsync(CancellationToken token)
		{
			foreach (var tipModel in _chefTipHolder.TipModels)
			{
				if (token.IsCancellationRequested)
				{
					return;
				}
				
				var result = await _showTipCommand.ExecuteAsync(this, Canvas, tipModel, token);
				// A result that arrives after cancellation is dropped, so no handler action
				// follows a cancel.
				if (result.IsCompleted && !token.IsCancellationRequested)
				{
					await _tipResultHandler.HandleAsync(this, Canvas, result.Result, token);
				}
			}
		}
	}
}
