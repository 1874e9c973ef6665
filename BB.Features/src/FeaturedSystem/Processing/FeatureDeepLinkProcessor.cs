/*
 * Runs a feature that follows a deep link, either by treating the whole feature as a link or by
 * acting on its deep link component. In both paths, any preloading that the game link action needs
 * is awaited first. If that preload or the token is cancelled, processing ends with Failed. Link
 * features go through the link action processor and record an impression. Other features are
 * handed to the feature action handler inside a standalone context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.FeaturedSystem.Preloading;
using BB.Features.FeaturedSystem.Triggering;
using XLog;

namespace BB.Features.FeaturedSystem.Processing
{
	internal class FeatureDeepLinkProcessor : IFeatureDeepLinkProcessor
	{
		private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeatureDeepLinkProcessor));

		private readonly IFeatureActionHandler _featureActionHandler;
		/// <summary>
		/// Kept as a factory and called only when a component is handled, so the triggering system
		/// is resolved at that moment.
		/// </summary>
		private readonly Func<IFeaturedTriggeringSystem> _featuredTriggeringSystemFunc;
		private readonly ILinkActionProcessor _linkActionProcessor;
		private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
		private readonly IFeatureActionsPreloader _featureActionsPreloader;
		private readonly IGameLinkActionConverter _gameLinkActionConverter;

		public FeatureDeepLinkProcessor
		(
			IFeatureActionHandler featureActionHandler,
			Func<IFeaturedTriggeringSystem> featuredTriggeringSystemFunc,
			ILinkActionProcessor linkActionProcessor,
			IFeatureWorkflowProcessor featureWorkflowProcessor,
			IFeatureActionsPreloader featureActionsPreloader,
			IGameLinkActionConverter gameLinkActionConverter
		)
		{
			_featureActionHandler = featureActionHandler;
			_featuredTriggeringSystemFunc = featuredTriggeringSystemFunc;
			_linkActionProcessor = linkActionProcessor;
			_featureWorkflowProcessor = featureWorkflowProcessor;
			_featureActionsPreloader = featureActionsPreloader;
			_gameLinkActionConverter = gameLinkActionConverter;
		}

		public async Task<ProcessFeatureResult> ProcessAsync
		(
			ControllerBase controller,
			FeatureModel feature,
			CancellationToken token
		)
		{
			if (feature.Type == FeatureType.DeepLink)
			{
				var deepLink = feature.Data.DeepLinkData.DeepLink;

				if (string.IsNullOrEmpty(deepLink))
				{
					Log.Warn($"Deep link is missing for feature {feature.GetIdInfo()}");
					return ProcessFeatureResult.Failed;
				}

				// The link string is converted with an empty first argument. The resulting action
				// drives both preloading and handling.
				var action = _gameLinkActionConverter.Convert(string.Empty, deepLink);

				if (_featureActionsPreloader.HasPreloadingActionsFor(action))
				{
					var preloadActionsResult = await _featureActionsPreloader.PreloadAsync(action, token);
					if (preloadActionsResult.IsCancelled || token.IsCancellationRequested)
					{
						return ProcessFeatureResult.Failed;
					}
				}

				var result = _linkActionProcessor.HandleAction(controller, action);

				_featureWorkflowProcessor.ProcessImpression(feature.ImpressionModel);

				// Success is reported only when the link asks to interrupt its parent popup, and
				// it carries the handler's result as an interrupt result. Any other behaviour
				// reports Failed, although the action has already been handled and the impression
				// recorded.
				return result.ParentPopupBehavior == LinkActionParentPopupBehavior.Interrupt
					? new ProcessFeatureResult(true, new FeatureControllerInterruptResult(result.Result))
					: ProcessFeatureResult.Failed;
			}
			else
			{
				var component = feature.GetComponent<DeepLinkComponentModel>(ComponentType.DeepLink);

				if (component != null)
				{
					// The component's action is preloaded only when it is a GameLinkAction; other
					// action types go straight to the handler.
					var action = component.Action as GameLinkAction;
					if (action != null && _featureActionsPreloader.HasPreloadingActionsFor(action))
					{
						var preloadActionsResult = await _featureActionsPreloader.PreloadAsync(action, token);
						if (preloadActionsResult.IsCancelled || token.IsCancellationRequested)
						{
							return ProcessFeatureResult.Failed;
						}
					}

					var context = new StandaloneFeatureContext(
						controller,
						feature,
						_featuredTriggeringSystemFunc()
					);

					_featureActionHandler.HandleAction(context, component);
				}
				else
				{
					Log.Warn($"Deep link component doesn't exist for feature {feature.GetIdInfo()}");
				}

				// Succeed is returned even when the component is missing; that case only logs a
				// warning.
				return ProcessFeatureResult.Succeed;
			}
		}
	}
}
