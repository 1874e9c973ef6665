/*
 * Builds the multi-reward layout and places it in the container's mc_placeholder node.
 * PresentRewardAsync and Setup follow the same steps: find the placeholder, get the layout view
 * (loaded remotely, or created by the UI factory), apply the separator state and text style, and
 * require a rewards_states node with a state named after the reward count. They then fill in the
 * rewards and add the view shrunk to fit. Failures go to the error handler and the method returns
 * without throwing, disposing the view if it already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Modules.MultiReward.Components;
using BB.Features.FeaturedSystem.Modules.MultiReward.Preloading;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Command;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Modules.MultiReward.Views
{
    public class MultiRewardViewPresenter : IMultiRewardViewPresenter
    {
        /// <summary>
        /// Id prefix for the reward text nodes whose font and colors AdjustTextStyle changes.
        /// </summary>
        private const string TextNodeIdPattern = "reward_text_tf_";
        /// <summary>
        /// Id pattern for the separator text nodes, which receive the configured separator sign.
        /// </summary>
        private const string SeparatorNodeIdPattern = "separator_tf";
        private readonly IUiFactory _uiFactory;
        private readonly ISetupDirectTextRewardsComponentCommand _rewardsComponentCommand;
        private readonly IRemoteResourceLoader _loader;
        private readonly IErrorHandler _errorHandler;
        private readonly IColorConverter _colorConverter;
        /// <summary>
        /// Set from the config at the start of each present or setup call and read by both Adjust
        /// helpers, so it must be assigned before they run. As an instance field, it is shared by
        /// every call on this presenter.
        /// </summary>
        private bool _isSeparatorSignProvided;

        public MultiRewardViewPresenter(IUiFactory uiFactory,
            ISetupDirectTextRewardsComponentCommand rewardsComponentCommand,
            IRemoteResourceLoader loader, IErrorHandler errorHandler, IColorConverter colorConverter)
        {
            _uiFactory = uiFactory;
            _rewardsComponentCommand = rewardsComponentCommand;
            _loader = loader;
            _errorHandler = errorHandler;
            _colorConverter = colorConverter;
        }

        public async Task PresentRewardAsync(AbstractNode rewardNode, MultiRewardViewComponent rewardViewComponent, CancellationToken token)
        {
            // The placeholder is checked first, so a missing one is reported before any layout
            // download starts.
            var fsContainerNode = rewardNode.FindById<ContainerNode>("mc_placeholder");
            if (fsContainerNode == null)
            {
                _errorHandler.Handle(
                    new ReportableError((int) SystemErrors.RemoteResourceUnavailable,
                            "MultiRewardView should have mc_placeholder")
                        .WithErrorContext(FeatureComponentErrorContext.CreateFromModel(rewardViewComponent)));
                return;
            }

            var path = rewardViewComponent.Config.layout_path;
            var loadResult = await _loader.LoadAsync<RemoteResourceContentView>(path, token);
            // A cancelled load is reported as an unavailable layout, and nothing is added.
            if (loadResult.IsCancelled)
            {
                _errorHandler.Handle(
                    new ReportableError((int) SystemErrors.RemoteResourceUnavailable,
                            $"RewardView cannot load layout node. Path: {path}")
                        .WithErrorContext(FeatureComponentErrorContext.CreateFromModel(rewardViewComponent)));
                return;
            }
            var rewardContentView = loadResult.Result;

            // Must be set before the two Adjust calls that read it. Separator nodes get the sign
            // and the text style only when the sign is non-empty.
            _isSeparatorSignProvided = !string.IsNullOrEmpty(rewardViewComponent.Config.separator_sign);
            // Separator state is applied before text style. Each helper reports its own problems,
            // but the presentation continues.
            AdjustSeparatorSign(rewardViewComponent, rewardContentView);
            AdjustTextStyle(rewardViewComponent, rewardContentView);

            var rewardsStatesNode = rewardContentView.Content
                .FindById<IControlComponentHolder>("rewards_states");
            if (rewardsStatesNode == null)
            {
                // From here on the view exists, so each early return disposes it before reporting.
                rewardContentView.Dispose();
                _errorHandler.Handle( new ReportableError((int) SystemErrors.RemoteResourceUnavailable,
                                "RewardView layout node doesn't have rewards_states node")
                        .WithErrorContext(FeatureComponentErrorContext.CreateFromModel(rewardViewComponent)));
                return;
            }
            // The layout must define one state per supported reward count. For example, three
            // rewards need a state named count_3 on rewards_states, and any count without a
            // matching state is rejected.
            var rewardsStateName = $"count_{rewardViewComponent.Rewards.Length}";
            if (!rewardsStatesNode.HasState(rewardsStateName))
            {
                rewardContentView.Dispose();
                _errorHandler.Handle(
                    new ReportableError((int) SystemErrors.RemoteResourceUnavailable,
                            $"RewardView layout node doesn't have state for rewards count {rewardViewComponent.Rewards.Length}")
                        .WithErrorContext(FeatureComponentErrorContext.CreateFromModel(rewardViewComponent)));
                return;
            }

            var rewards = rewardViewComponent.Rewards.SelectArray(r => r.Model);
            var rewardsLabels = rewardViewComponent.Rewards.SelectArray(r => r.Label);
            // The rewards component wraps the layout's content. The command fills it with reward
            // models and labels, which line up by index because both are projected from the same
            // array.
            var rewardsComponent = new RewardsComponent(rewardContentView.Content);
            await _rewardsComponentCommand.ExecuteAsync(rewardsComponent, rewards, rewardsLabels, token);
            // A cancellation during filling discards the view instead of adding a partly filled
            // one.
            if (token.IsCancellationRequested)
            {
                rewardContentView.Dispose();
                return;
            }
            // The finished view is added to the placeholder, scaled down to fit it.
            fsContainerNode.AddWithScaling(rewardContentView, StretchMode.ShrinkToFit);
        }

        public void Setup(AbstractNode rootNode, PreloadMultiRewardViewComponentModel preloadComponent)
        {
            var rewardViewComponent = preloadComponent.MultiRewardViewComponent;
            var fsContainerNode = rootNode.FindById<ContainerNode>("mc_placeholder");
            if (fsContainerNode == null)
            {
                HandleError("MultiRewardView should have mc_placeholder", rewardViewComponent);
                return;
            }
            // Creates the layout synchronously from layout_path, the same path the preloader
            // downloaded, instead of loading it.
            var rewardContentView = _uiFactory.Create<RemoteResourceContentView>(rewardViewComponent.Config.layout_path, true);
            _isSeparatorSignProvided = !string.IsNullOrEmpty(rewardViewComponent.Config.separator_sign);
            AdjustSeparatorSign(rewardViewComponent, rewardContentView);
            AdjustTextStyle(rewardViewComponent, rewardContentView);
            
            var rewardsStatesNode = rewardContentView.Content
                .FindById<IControlComponentHolder>("rewards_states");
            if (rewardsStatesNode == null)
            {
                rewardContentView.Dispose();
                HandleError("MultiRewardView layout node doesn't have rewards_states node", rewardViewComponent);
                return;
            }

            var stateName = $"count_{rewardViewComponent.Rewards.Length}";
            if (!rewardsStatesNode.HasState(stateName))
            {
                rewardContentView.Dispose();
                HandleError($"MultiRewardView layout node doesn't have state for rewards count {rewardViewComponent.Rewards.Length}",
                    rewardViewComponent);
                return;
            }

            // Same filling as the async path, run synchronously with no cancellation check.
            var rewardsLabels = rewardViewComponent.Rewards.SelectArray(r => r.Label);
            var rewardsComponent = new RewardsComponent(rewardContentView.Content);
            _rewardsComponentCommand.Execute(rewardsComponent, 
                rewardViewComponent.Rewards.SelectArray(r => r.Model), rewardsLabels);
            fsContainerNode.AddWithScaling(rewardContentView, StretchMode.ShrinkToFit);
        }

        private void AdjustTextStyle(MultiRewardViewComponent rewardViewComponent, IContentView rewardContentView)
        {
            // Without a style config, the text nodes keep the layout's own fonts and colors.
            var styleConfig = rewardViewComponent.Config.style_config;
            if (styleConfig == null) return;
            
            var changeFont = false;
            // Only the first listed font name is used. A null or empty list, or an empty first
            // name, leaves fonts unchanged.
            var font = styleConfig.font_names?.FirstOrDefault();
            if (!font.IsNullOrEmpty())
            {
                changeFont = true;
            }
            // Transparent means no change: a missing text_color, or one that converts to
            // transparent, leaves node colors as they are.
            Color newTextColor = Color.Transparent;
            if (styleConfig.text_color.HasValue)
            {
               newTextColor = _colorConverter.ToColor(styleConfig.text_color.Value);
            }
            var changeTextColor = !newTextColor.Equals(Color.Transparent);
            var changeLayerColors = !styleConfig.layer_colors.IsNullOrEmpty();
            var targetNodes = rewardContentView.Content
                .FindByIdPattern<AbstractTextRendererNode>(TextNodeIdPattern).ToList();

            // Separator nodes are styled only when a sign was configured, which matches the nodes
            // AdjustSeparatorSign writes the sign into.
            if (_isSeparatorSignProvided)
                targetNodes.AddRange(rewardContentView.Content.FindByIdPattern<AbstractTextRendererNode>(SeparatorNodeIdPattern));
            
            foreach(var target in targetNodes)
            {
                // A failed font change is reported per node, and that node's colors are still
                // applied.
                if (changeFont && !target.TryChangeFont(font))
                {
                    _errorHandler.Handle(
                        new ReportableError((int) SystemErrors.RemoteResourceUnavailable,
                                $"MultiRewardView Ui cannot change font for node type {target.GetType()}")
                            .WithErrorContext(FeatureComponentErrorContext.CreateFromModel(rewardViewComponent)));
                }

                if (changeTextColor)
                {
                    target.TransformModel.Color = newTextColor;
                }

                if (changeLayerColors)
                {
                    // Each pair maps a sub-layer key to a color value, which is converted and
                    // applied to every target node. For example, two pairs on three nodes make six
                    // SetSubLayerColor calls.
                    foreach (var layerColorPair in styleConfig.layer_colors)
                    {
                        var newLayerColor = _colorConverter.ToColor(layerColorPair.Value);
                        target.SetSubLayerColor(layerColorPair.Key, newLayerColor);
                    }
                }
            }
        }

        private void AdjustSeparatorSign(MultiRewardViewComponent rewardViewComponent,
            IContentView rewardContentView)
        {
            var separatorState = rewardViewComponent.Config.separator_state;
            // Without a separator state, sign_states is left untouched and no separator sign is
            // written, even if one is configured.
            if (string.IsNullOrEmpty(separatorState)) return;
            
            var signStates = rewardContentView.Content
                .FindById<IControlComponentHolder>("sign_states");
            
            if (signStates != null)
            {
                if (signStates.HasState(separatorState))
                {
                    // The sign is written into every separator text node only after switching to
                    // the requested state.
                    signStates.ToState(separatorState);
                    if (_isSeparatorSignProvided)
                    {
                        rewardContentView.Content.FindByIdPattern<AbstractTextRendererNode>(SeparatorNodeIdPattern).ForEach(n => 
                            n.SetText(rewardViewComponent.Config.separator_sign));
                    }
                }
                else
                {
                    // A missing state, like a missing sign_states node below, is reported, and the
                    // caller still goes on building the view.
                    _errorHandler.Handle(
                        new ReportableError((int) SystemErrors.RemoteResourceUnavailable,
                                $"RewardView layout node has sign_states but the node doesn't have state: {separatorState}")
                            .WithErrorContext(FeatureComponentErrorContext.CreateFromModel(rewardViewComponent)));
                }
            }
            else
            {
                _errorHandler.Handle(
                    new ReportableError((int) SystemErrors.RemoteResourceUnavailable,
                            "RewardView layout node doesn't have sign_states node but separator state is provided")
                        .WithErrorContext(FeatureComponentErrorContext.CreateFromModel(rewardViewComponent)));
            }
        }

        /// <summary>
        /// Shared reporting used by Setup. Every error raised in this class uses the
        /// RemoteResourceUnavailable code and the component's error context.
        /// </summary>
        private void HandleError(string errorMessage, MultiRewardViewComponent component)
        {
            _errorHandler.Handle(
                new ReportableError((int) SystemErrors.RemoteResourceUnavailable, errorMessage)
                    .WithErrorContext(FeatureComponentErrorContext.CreateFromModel(component)));
        }
        
        private static bool TryGetFirstFont(BB.Features.FeaturedSystem.Views.TextNodeStyleConfig styleConfig, out string font)
        {
            font = String.Empty;
            if (styleConfig.font_names.IsNullOrEmpty())
            {
                return false;                
            }

            font = styleConfig.font_names.First();
            return !font.IsNullOrEmpty();
        }
    }
}
