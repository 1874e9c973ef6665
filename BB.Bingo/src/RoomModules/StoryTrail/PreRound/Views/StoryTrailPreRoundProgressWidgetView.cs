/*
 * Presents the collapsible pre-round progress widget: a zoomable, pannable world view, a path
 * progress bar, a quest bar slot and a rewards component, all located by id in its content. The
 * unwrap and close buttons both raise the single Clicked event, leaving the collapse decision to
 * the owner, which switches wrap and unwrap states. ConfigureTransformInteractor must run after
 * SetWorldView, because it centres on the world's character straight away, and before the centre
 * button is used, since centring needs the interactor.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Features.Common.Extension;
using BB.Features.Utils.TransformInteractions;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Core;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.Context;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.StoryTrail.PreRound.Views
{
	internal class StoryTrailPreRoundProgressWidgetView : UiControl, IStoryTrailPreRoundProgressWidgetView
	{
		/// <summary>
		/// Starts with an empty handler so OnClicked can raise the event without a null check.
		/// </summary>
		public event Action Clicked = () => { };

		private readonly ITransformInteractorFactory _transformInteractorFactory;
		private readonly IControlComponentHolder _widgetStates;
		private readonly ProgressBarNode _progress;
		private readonly ContainerNode _drawingPlaceholderWrapper;
		private readonly ContainerNode _drawingPlaceholder;
		private readonly ContainerNode _questBarPlaceholder;
		private readonly AbstractButtonNode _centerButton;
		private readonly AbstractButtonNode _closeButton;
		private readonly AbstractButtonNode _unwrapButton;
		private readonly StoryTrailZoomButtonComponent _zoomInButtonComponent;
		private readonly StoryTrailZoomButtonComponent _zoomOutButtonComponent;
		private ITransformInteractor _transformInteractor;
		private IStoryTrailWorldView _world;
		private float _targetScaleByCentering;
		public bool Collapsed { get; private set; }

		public IStoryTrailQuestBarView QuestBar { get; private set; }
		public IRewardsComponent RewardsComponent { get; }

		public StoryTrailPreRoundProgressWidgetView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager,
			ITransformInteractorFactory transformInteractorFactory) : base(rootNode, contentManager)
		{
			_transformInteractorFactory = transformInteractorFactory;

			_widgetStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("roll_btn");
			_progress = rootNode.FindByIdAndVerify<ProgressBarNode>("path_progress");
			_drawingPlaceholderWrapper = _rootNode.FindByIdAndVerify<ContainerNode>("drawing_ph_wrapper");
			_drawingPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("drawing_ph");

			_unwrapButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("unwrap_btn");
			_unwrapButton.Clicked += OnClicked;

			_closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
			_closeButton.Clicked += OnClicked;

			_centerButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("center_btn");
			_centerButton.Clicked += OnCenterButtonClicked;

			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
			
			_questBarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("quest_widget_ph");
			
			_zoomInButtonComponent = new StoryTrailZoomButtonComponent(_rootNode.FindByIdAndVerify<AbstractButtonNode>("zoom_in_btn"));
			_zoomOutButtonComponent = new StoryTrailZoomButtonComponent(_rootNode.FindByIdAndVerify<AbstractButtonNode>("zoom_out_btn"));

			// The widget starts collapsed, so the first CollapseAsync/UncollapseAsync toggle by
			// its owner expands it.
			Collapsed = true;
		}

		public void SetWorldView(IStoryTrailWorldView view)
		{
			_world = view;

			// The world is scaled to fill the drawing placeholder, which is the node the transform
			// interactor later zooms and moves inside its wrapper.
			_drawingPlaceholder.AddWithScaling(_world, StretchMode.Fill);
		}

		public void ConfigureTransformInteractor(StoryTrailConfig config)
		{
			_targetScaleByCentering = config.TargetScaleByCentering;

			// Touch, wheel and button zoom all share the scale range 1.0 to config.MaxScale, and
			// button zoom uses the same coefficient in both directions.
			_transformInteractor = _transformInteractorFactory.CreateBuilder(_drawingPlaceholder, _drawingPlaceholderWrapper)
				.WithTouchZoom(config.TouchZoomCoefficient, 1.0f, config.MaxScale)
				.WithWheelZoom(true, config.WheelZoomCoefficient, 1.0f, config.MaxScale)
				.WithButtonsZoom(_zoomInButtonComponent, _zoomOutButtonComponent, config.ButtonsZoomCoefficient,
					config.ButtonsZoomCoefficient, 1.0f, config.MaxScale)
				.WithTouchMove(config.TouchMoveStartTime, config.TouchMoveThreshold, true).Build();

			// Ties the interactor's lifetime to this view.
			AddOwnership(_transformInteractor);

			OnCenterButtonClicked();
		}

		public void SetProgress(float value, int maxValue)
		{
			// The bar's minimum is fixed at 0, for example SetProgress(3.5f, 10) shows 3.5 of 10.
			_progress.Numeric.SetValues(0, value, maxValue);
		}

		public Task CollapseAsync()
		{
			Collapsed = true;

			// The flag changes before the state animation starts, so Collapsed reports the target
			// state while the transition is still running.
			return _widgetStates.ToStateAsync("wrap");
		}

		public Task UncollapseAsync()
		{
			Collapsed = false;

			return _widgetStates.ToStateAsync("unwrap");
		}

		public void AddQuestBar(IStoryTrailQuestBarView view)
		{
			_questBarPlaceholder.AddChild(view);
			QuestBar = view;
		}

		protected override void OnDispose()
		{
			_closeButton.Clicked -= OnClicked;
			_unwrapButton.Clicked -= OnClicked;
			_centerButton.Clicked -= OnCenterButtonClicked;
		}

		private void OnClicked()
		{
			Clicked();
		}

		private void OnCenterButtonClicked()
		{
			// Applies the configured target scale first, then moves to the character focus
			// placeholder's position, converted from its local space to world space.
			_transformInteractor.SetScale(_targetScaleByCentering);

			var world = _world.Character.FocusPlaceholder;

			Vector2D position = world.CalculateLocalToWorld(world.TransformModel.Position);

			_transformInteractor.SetPosition(position);
		}
	}
}
