/*
 * Shows a feature as a popup. It rejects features that have no asset or no display amount left,
 * waits for the feature to preload, obtains its controller, and runs that controller as a child of
 * the given controller until it produces a result. Any cancelled step returns Failed. After a
 * result, a display-once feature is expired in the repository; otherwise a limited display amount
 * is decremented.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Preloading;
using Core;
using XLog;

namespace BB.Features.FeaturedSystem.Processing
{
	internal class FeaturePopupProcessor : IFeaturePopupProcessor
	{
		private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeaturePopupProcessor));

		private readonly IFeatureControllerProvider _featureControllerProvider;
		private readonly IFeaturedSystemRepository _featuredSystemRepository;
		private readonly IFeaturePreloader _featurePreloader;

		public FeaturePopupProcessor
		(
			IFeatureControllerProvider featureControllerProvider,
			IFeaturedSystemRepository featuredSystemRepository,
			IFeaturePreloader featurePreloader
		)
		{
			_featureControllerProvider = featureControllerProvider;
			_featuredSystemRepository = featuredSystemRepository;
			_featurePreloader = featurePreloader;
		}

		public async Task<ProcessFeatureResult> ProcessAsync
		(
			ControllerBase controller,
			FeatureModel feature,
			IViewContext viewContext,
			CancellationToken token
		)
		{
			Log.Debug($"Processing feature as popup {feature.Id}/{feature.Uid}");

			if (string.IsNullOrWhiteSpace(feature.Asset) && feature.RenderingModel.AssetModel == null)
			{
				Log.Warn("Feature has no asset");
				return ProcessFeatureResult.Failed;
			}
			
			// A feature that once had a display amount and has used it up is skipped; features
			// that never had one pass.
			if (feature.HadDisplayAmount && !feature.HasDisplayAmount)
			{
				Log.Info($"Feature[{feature.Id}/{feature.Uid}] exceeded display amount, skipping");
				return ProcessFeatureResult.Failed;
			}

			var preloadResult = await _featurePreloader.PreloadAsync(feature, token);
			if (preloadResult.IsCancelled)
			{
				Log.Info($"Feature {feature.GetIdInfo()} is not ready to be shown, skipping.");
				return ProcessFeatureResult.Failed;
			}

			Log.Info($"Processing feature [{feature.Id}/{feature.Uid}]");

			var featureControllerProvidingResult = await _featureControllerProvider.ProvideAsync(controller, feature, viewContext);
			if (featureControllerProvidingResult.IsCancelled)
			{
				return ProcessFeatureResult.Failed;
			}

			var featureControllerResult = await ProcessFeatureControllerAsync(controller, featureControllerProvidingResult.Result);
			if (featureControllerResult.IsCancelled)
			{
				return ProcessFeatureResult.Failed;
			}

			if (feature.DisplayOnce)
			{
				Log.Info($"Expire feature [{feature.Id}]");
				_featuredSystemRepository.Expire(feature);
			}
			else if (feature.HasDisplayAmount)
			{
				// Counts this showing, e.g. an amount of 3 becomes 2. This happens only after the
				// controller returned a result, so cancelled showings are not counted.
				feature.DisplayAmount--;
			}

			return new ProcessFeatureResult(true, featureControllerResult.Result);
		}

		private static async Task<OperationResult<FeatureControllerResult>> ProcessFeatureControllerAsync(ControllerBase parent, FeatureControllerBase controller)
		{
			// The feature controller is disposed on every exit path, including the early return
			// and exceptions.
			using (controller)
			{
				// A parent that is already stopping gets no child; the method returns a result
				// with no value, which ProcessAsync checks through IsCancelled.
				if (parent.StopToken.IsCancellationRequested)
				{
					return new OperationResult<FeatureControllerResult>();
				}

				parent.AddController(controller);

				// The child is started here only when the parent is already in the Started state.
				if (parent.State == ControllerState.Started)
				{
					controller.Start();
				}

				try
				{
					return new OperationResult<FeatureControllerResult>(await controller.Result);
				}
				catch (System.OperationCanceledException)
				{
					return new OperationResult<FeatureControllerResult>();
				}
				finally
				{
					// Detaches the child whether it completed, was cancelled or threw.
					parent.RemoveController(controller);
				}
			}
		}
	}
}
