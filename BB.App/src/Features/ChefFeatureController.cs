/*
 * Runs a chef screen as a HUD feature. OnInitialize creates a splash-screen view from a path
 * resolved by the link action's chef id. OnStart puts that view on the canvas inside a scaling
 * node, awaits the open-chef command, and completes with the command's result or a plain feature
 * result. OnStop detaches both nodes and OnDispose releases them. OnInitialize must run before
 * OnStart, because ApplyScaling adds the splash screen created there.
 */
using System;
using BB.App;
using BB.App.Features;
using BB.Assets;
using BB.Assets.Nodes;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup;
using BB.Features.Resources.Remote.Commands;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.App.Features
{
    public class ChefFeatureController : HudFeatureControllerBase
    {
        private readonly IOpenChefCommand _openChefCommand;
        private readonly Parameters _parameters;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IUiFactory _uiFactory;
        private IChefSplashScreenView _splashScreen;
        private ScalableNode _scaleNode;

        /// <summary>
        /// Immutable pair handed to the open-chef command unchanged; LinkAction.ChefId also picks
        /// the splash-screen resource in OnInitialize.
        /// </summary>
        public class Parameters
        {
            public readonly ChefLinkAction LinkAction;
            public readonly ChefOpenSource OpenSource;

            public Parameters(ChefLinkAction linkAction, ChefOpenSource openSource)
            {
                LinkAction = linkAction;
                OpenSource = openSource;
            }
        }

        public ChefFeatureController(
            IControllerFactory controllerFactory,
            IOpenChefCommand openChefCommand,
            Parameters parameters,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IUiFactory uiFactory) : base(controllerFactory)
        {
            _openChefCommand = openChefCommand;
            _parameters = parameters;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _uiFactory = uiFactory;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _splashScreen = _uiFactory.Create<IChefSplashScreenView>(_chefResourcesPathResolver.GetChefSplashScreenPath(_parameters.LinkAction.ChefId));
        }

        protected override async void OnStart()
        {
            // The splash screen is attached before the await, so it is already on the canvas while
            // the open-chef command runs.
            ApplyScaling();
            
            var result = await _openChefCommand.ExecuteAsStandaloneFeatureAsync(this, _parameters.LinkAction, _parameters.OpenSource, ViewContext);
            // CommandResult throws on a null command, so a null result from the command must fall
            // back to a plain FeatureResult.
            if (result != null)
            {
                Complete(new CommandResult(this, result));
            }
            else
            {
                Complete(new FeatureResult(this));
            }
        }

        protected override void OnStop()
        {
            _splashScreen.RemoveFromParent();
            // _scaleNode is only assigned in ApplyScaling during OnStart.
            _scaleNode.RemoveFromParentSafe();
        }

        protected override void OnDispose()
        {
            _splashScreen.Dispose();
            _scaleNode.DisposeIfNotNull();
            
            base.OnDispose();
        }

        private void ApplyScaling()
        {
            // The two arrays line up by index: 0.75 goes with 4/3 (about 1.333) and 1 goes with
            // 1334/750 (about 1.779). The node is built against Canvas.Game and holds the splash
            // screen as its child.
            _scaleNode = new ScalableNode(Canvas.Game, new[] { 0.75f, 1 }, new[] { 4f / 3, 1334f / 750 });
            _scaleNode.AddChild(_splashScreen);
            Canvas.AddChild(_scaleNode);
        }
    }
}
