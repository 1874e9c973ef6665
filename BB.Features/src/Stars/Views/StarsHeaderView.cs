/*
 * Lays out up to one star indicator per numbered "item_ph_N" placeholder and plays their win,
 * unlock and fireworks animations. Milestones are 1-based: milestone N lives in placeholder index
 * N-1 and in _indicatorViews under key N. AddIndicator parents each view and records it there, so
 * every animation method needs AddIndicator to have been called for that milestone first. While an
 * animation runs, ShowPlaceholderAnimationAsync lifts that placeholder's draw order so the star is
 * drawn above its neighbours. Other waits use GameTimer on the star_states node's frame pulse,
 * with lengths scaled from each indicator's reported durations.
 */
using System;
using System.Linq;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB;
using BB.Assets;
using PackageAttributes;
using Monosyne;
using Monosyne.Content;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Fsm;

namespace BB.Features.Stars.Views
{
	[SceneResource(
		package: "builtin/features/city_stars_indicator",
		resource: "stars_animated.object")]
	public class StarsHeaderView : UiControl, IStarsHeaderView
	{
		private readonly Dictionary<int, IStarIndicatorView> _indicatorViews;
		private readonly ContainerNode[] _indicatorPlaceholders;
		private readonly ContainerNode[] _tooltipPlaceholders;

		private const string IndicatorPlaceholderFormat = "item_ph_{0}";
		private const string TooltipPlaceholderFormat = "tooltip_ph_{0}";
		
		public StarsHeaderView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// Both arrays come from index-formatted ids starting at 1 ("item_ph_1", "item_ph_2",
			// ...). The indicator count therefore sets the valid milestone range 1..Length.
			_indicatorPlaceholders = _stars_container.FindByIndexFormat<ContainerNode>(IndicatorPlaceholderFormat, 1).ToArray();
			_tooltipPlaceholders = _rootNode.FindByIndexFormat<ContainerNode>(TooltipPlaceholderFormat, 1).ToArray();
			_indicatorViews = new Dictionary<int, IStarIndicatorView>(_indicatorPlaceholders.Length);
		}

		public void AddIndicator(IStarIndicatorView view, int milestone)
		{
			// A milestone of 0 or above the placeholder count throws IndexOutOfRangeException
			// here, before the dictionary is touched.
			_indicatorPlaceholders[milestone - 1].AddChild(view);
			_indicatorViews[milestone] = view;
		}

		public Task ShowFirstWinMilestoneAnimationAsync(int milestone)
		{
			// The indicator's animation task is created when this argument is evaluated, so it has
			// already started when the draw order is raised.
			return ShowPlaceholderAnimationAsync(milestone, 
				_indicatorViews[milestone].ShowFirstWinAnimationAsync());
		}

		public Task ShowMiddleWinMilestoneAnimationAsync(int milestone)
		{
			return ShowPlaceholderAnimationAsync(milestone,
				_indicatorViews[milestone].ShowMiddleWinAnimationAsync());
		}

		public Task ShowUnlockMilestoneAnimationAsync(int milestone)
		{
			return ShowPlaceholderAnimationAsync(milestone,
				_indicatorViews[milestone].ShowUnlockAnimationAsync());
		}

		public Task ShowLastWinMilestoneAnimationAsync(int milestone)
		{
			IStarIndicatorView view = _indicatorViews[milestone];

			// Uses 40% of WinAnimationDuration, truncated by the int cast, so the returned Task
			// finishes before the indicator's own animation. For example, 2.5 gives 1.0, which
			// becomes 1; 1.2 gives 0.48, which becomes 0.
			int lastWinDuration = (int)(view.WinAnimationDuration * 0.4f);
			// The indicator's task is discarded, and only the timer below is awaited.
			view.ShowLastWinAnimationAsync();
			return ShowPlaceholderAnimationAsync(milestone, 
				GameTimer.Wait(lastWinDuration, _star_states.FramePulse));
		}

		public async Task ShowFireworksMilestoneAnimationAsync()
		{
			await ShowFireworksMilestoneAnimationAsync(1, true);
			// Runs in order: milestone 1 plays with sound, then milestones 2..N play silently,
			// each starting after the previous short wait. Every milestone up to the placeholder
			// count must have an indicator, or the dictionary lookup throws KeyNotFoundException.
			for (int milestone = 2; milestone <= _indicatorPlaceholders.Length; ++milestone)
				await ShowFireworksMilestoneAnimationAsync(milestone, false);
		}

		protected override void OnDispose()
		{
			foreach (var kvp in _indicatorViews)
			{
				// Undoes AddIndicator with the same key-to-index mapping, detaching each view from
				// its placeholder.
				int index = kvp.Key - 1;	
				IStarIndicatorView view = kvp.Value;
				_indicatorPlaceholders[index].RemoveChild(view);
			}
		}
		
		private Task ShowFireworksMilestoneAnimationAsync(int milestone, bool withSound)
		{
			IStarIndicatorView view = _indicatorViews[milestone];
			// Waits only 10% of the fireworks duration, so consecutive milestones overlap and form
			// a staggered cascade rather than playing back to back.
			int fireworksDuration = (int)(view.FireworksAnimationDuration * 0.1f);
			view.ShowFireworksAnimation(withSound);
			return GameTimer.Wait(fireworksDuration, _star_states.FramePulse);
		}

		private async Task ShowPlaceholderAnimationAsync(int milestone, Task animationTask)
		{
			var placeholder = _indicatorPlaceholders[milestone - 1];
			int drawOrder = placeholder.DrawOrder;
			// Setting the draw order to the placeholder count lifts it above its siblings. With 3
			// placeholders, the animating one is set to 3 and gets its saved value back once
			// animationTask completes.
			placeholder.DrawOrder = _indicatorPlaceholders.Length;
			await animationTask;
			placeholder.DrawOrder = drawOrder;
		}
		
		#region StarsFsm
		private ControlNode _star_states;
		private void Star_states_Default()
		{
			_star_states.StateMachine.SendEvent("default");
		}

		private Task Star_states_Default_Async()
		{
			return SendEventAsync(_star_states, "default");
		}

		private void Star_states_Transition()
		{
			_star_states.StateMachine.SendEvent("transition");
		}

		private Task Star_states_Transition_Async()
		{
			return SendEventAsync(_star_states, "transition");
		}

		private void Star_states_WithAdd()
		{
			_star_states.StateMachine.SendEvent("with_add");
		}

		private Task Star_states_WithAdd_Async()
		{
			return SendEventAsync(_star_states, "with_add");
		}
		#endregion

		private ControlNode _tooltip_ph_3;
		private ControlNode _tooltip_ph_2;
		private ControlNode _tooltip_ph_1;
		private ControlNode _bingo_city_tutorial_1_ph;
		private ControlNode _tooltip_ph;
		private ContainerNode _stars_container;
		private BitmapTextNode _additional_stars_txt;
		private ContainerNode _item_ph_3;
		private ContainerNode _item_ph_1;
		private ContainerNode _item_ph_2;
		
		protected override void InitializeComponents()
		{
			// The order of these lookups matters: stars_container and additional_stars_txt are
			// found under star_states, and the item placeholders are found under stars_container.
			_star_states = _rootNode.FindById<ControlNode>("star_states");
			_tooltip_ph_3 = _rootNode.FindById<ControlNode>("tooltip_ph_3");
			_tooltip_ph_2 = _rootNode.FindById<ControlNode>("tooltip_ph_2");
			_tooltip_ph_1 = _rootNode.FindById<ControlNode>("tooltip_ph_1");
			_bingo_city_tutorial_1_ph = _rootNode.FindById<ControlNode>("bingo_city_tutorial_1_ph");
			_tooltip_ph = _rootNode.FindById<ControlNode>("tooltip_ph");
			_stars_container = _star_states.FindById<ContainerNode>("stars_container");
			_additional_stars_txt = _star_states.FindById<BitmapTextNode>("additional_stars_txt");
			_item_ph_3 = _stars_container.FindById<ContainerNode>("item_ph_3");
			_item_ph_1 = _stars_container.FindById<ContainerNode>("item_ph_1");
			_item_ph_2 = _stars_container.FindById<ContainerNode>("item_ph_2");

			base.InitializeComponents();
		}
	}
}
