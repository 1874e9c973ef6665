/*
 * Builds and drives the meta challenge popup: the constructor finds named nodes in the loaded
 * scene, wires the buttons and creates the dashboard, timer, cat, win panel and one component per
 * stage node. Public methods then either set stage progress, rewards and balance directly or run
 * animations that complete as tasks. SetStageProgress records which stage is active, and
 * PlayPickAnimationAsync uses that index to choose where the moves item flies, so progress should
 * be set before a pick is animated. The stage components and the two per-stage target arrays share
 * one index order, taken from the stage node array.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.MetaChallenge.Common.Communication.Dto;
using BB.Features.Models.Rewards;
using BB.Features.MetaChallenge.Common.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using BB.Features.Rewards.Converters;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MetaChallenge.Common.Views
{
	internal class MetaChallengePopup : Popup<Unit>, IMetaChallengePopup
	{
		#region constants
		/// <summary>
		/// Duration of the fade in and fade out run by ShowAnimationAsync and HideAnimationAsync.
		/// </summary>
		private const int FadeDurationMs = 300;
		private const int MoveItemDurationMs = 700;
		/// <summary>
		/// Passed to the FadeNode made in the constructor, which is handed to the win panel
		/// component.
		/// </summary>
		private const float FadeCoefficient = 0.5f;

		/// <summary>
		/// Names of scene states passed to ToState, ToStateAsync or ChangeStateAndWait on buttons,
		/// items and animation holders.
		/// </summary>
		private const string UpState = "up";
		private const string DimmState = "dimm";
		private const string AnimateState = "animate1";
		private const string ShowState = "show";
		private const string DefaultState = "default";
		private const string AnimState = "anim";
		private const string HideState = "hide";
		private const string PlayState = "play";
		private const string StopState = "stop";
		private const string LoopState = "loop";
		#endregion

		#region fields
		private readonly ButtonNode _closeButton;
		private readonly ButtonNode _rulesButton;
		private readonly ButtonNode _spendButton;
		private readonly AbstractTextRendererNode _balance;

		private readonly IMetaChallengeCatComponent _catComponent;
		/// <summary>
		/// Indexed like StageComponents; entry i is the "states_item" node of stage i, which the
		/// moves item flies to when stage i is active.
		/// </summary>
		private readonly AbstractNode[] _flyItemTargetNodes;
		private readonly AbstractNode _flyItemFromNode;
		private readonly AbstractNode _movesItem;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _movesItemStates;
		private readonly Monosyne.Scene.Components.IControlComponentHolder[] _flyItemTargetStates;
		private readonly SoundPlayerNode _spendButtonSound;

		private readonly Monosyne.Scene.Components.IControlComponentHolder _completeAnimationStates;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _playSoundStates;

		/// <summary>
		/// Written by SetStageProgress; stays 0 until a stage reports Active, and keeps its last
		/// value if a later update has no active stage.
		/// </summary>
		private int _currentActiveStageIndex;
		#endregion

		#region events
		/// <summary>
		/// Empty default handlers mean raising an event needs no null check.
		/// </summary>
		public event Action RulesClicked = () => { };
		public event Action CloseClicked = () => { };
		public event Action SpendClicked = () => { };
		#endregion

		#region properties
		public IMetaChallengeWinPanelComponent WinPanelComponent { get; }

		public IMetaChallengeDashboardComponent DashboardComponent { get; }
		public IDashboardTimerComponent DashboardTimerComponent { get; }
		public IMetaChallengeStageComponent[] StageComponents { get; }
		#endregion

		public MetaChallengePopup(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			Func<AbstractNode, IMetaChallengeCatComponent> catComponentFactory,
			Func<AbstractNode, ContainerNode, FadeNode, SoundPlayerNode, IFramePulse, IMetaChallengeWinPanelComponent> winPanelComponentFactory,
			Func<int, AbstractNode, SoundPlayerNode, IMetaChallengeCatComponent, IMetaChallengeWinPanelComponent, IMetaChallengeStageComponent> stageComponentFactory
		) : base(rootNode, contentManager)
		{
			var fadeNode = new FadeNode(rootNode.Game, FadeCoefficient) {FadeEnabled = false};
			_rootNode.FindById<ContainerNode>("fade_ph").AddChild(fadeNode);

			_balance = _rootNode.FindById<AbstractTextRendererNode>("tf_balance");

			_closeButton = _rootNode.FindById<ButtonNode>("btn_close");
			// The close button closes the popup through DoClose with Unit.Nothing.
			_closeButton.Clicked += () => DoClose(Unit.Nothing);

			_rulesButton = _rootNode.FindById<ButtonNode>("btn_rules");
			_rulesButton.Clicked += () => RulesClicked();

			_spendButton = _rootNode.FindById<ButtonNode>("btn_spend");
			_spendButton.Clicked += () => SpendClicked();

			_movesItem = _rootNode.FindById("moves_item");
			_movesItemStates = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("moves_item");

			var winPanelRoot = _rootNode.FindById<AbstractNode>("anim_rewards");
			var winPanelPlaceholder = _rootNode.FindById<ContainerNode>("anim_rewards_ph");
			// First needs at least one SoundPlayerNode under the node, or the constructor throws.
			var coinSoundPlayer = _rootNode.FindById("sound_coins_flying").FindByType<SoundPlayerNode>().First();

			WinPanelComponent = winPanelComponentFactory(winPanelRoot, winPanelPlaceholder, fadeNode, coinSoundPlayer, NodeUtils.GetFramePulse(rootNode));

			DashboardComponent = new MetaChallengeDashboardComponent(rootNode.FindById<ContainerNode>("dashboard_cont"));
			DashboardTimerComponent = new DashboardTimerComponent(rootNode.FindById<ControlNode>("timer"));

			_catComponent = catComponentFactory(_rootNode.FindById<AbstractNode>("cat"));

			// The "?." passes a null sound to the stage factory when the scene has no
			// "new_level_reward" node.
			var newLevelRewardSound = _rootNode.FindById("new_level_reward")?.FindByType<SoundPlayerNode>().First();

			// The order of this array sets the stage index given to each stage component and to
			// both fly-target arrays.
			var stages = _rootNode.FindByIndexFormat("stage_{0}", 0).ToArray();
			StageComponents = stages.Select((s, i) => stageComponentFactory(i, s, newLevelRewardSound, _catComponent, WinPanelComponent)).ToArray(stages.Length);

			_flyItemTargetNodes = stages.Select(n => n.FindById("states_item")).ToArray(stages.Length);
			_flyItemTargetStates = stages.Select(n => n.FindById<Monosyne.Scene.Components.IControlComponentHolder>("states_item")).ToArray(stages.Length);
			_flyItemFromNode = _spendButton.FindById("drop_placeholder");
			_spendButtonSound = _rootNode.FindById("sound_spend_button").FindByType<SoundPlayerNode>().First();

			_completeAnimationStates = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("anim_complete");
			_playSoundStates = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("play_sound");

			var sizeChangedBehavior = new ProgressBarValueFromScaleBehavior(new[] {0f, 1f}, new[] { 1.33333337f, 1.7786666f }, "scale_pbar");
			// The behaviour is given to AddOwnership so the popup holds it along with the display
			// mode change subscription.
			AddOwnership(_rootNode.AddDisplayModeChangedBehavior(sizeChangedBehavior));
		}

		#region public methods
		public void SetBalance(MetaChallengeBalanceDto balance)
		{
			_balance.SetText(balance.points.ToString());
		}

		public void SetStageProgress(MetaChallengeProgressDto progress)
		{
			// Each stage in the DTO needs a matching stage component, or indexing StageComponents
			// throws; when several stages are Active, the last one is kept.
			for (var i = 0; i < progress.stages.Length; i ++)
			{
				var stage = progress.stages[i];
				StageComponents[i].SetProgress(stage.current_points, stage.total_points, stage.state);

				if (stage.state == MetaChallengeStageState.Active)
				{
					_currentActiveStageIndex = i;
				}
			}
		}

		public async Task SetAnimatedProgressAsync(MetaChallengeProgressDto progress)
		{
			// Each await finishes one stage's progress animation before the next stage starts, so
			// stages fill one after another.
			for (var i = 0; i < progress.stages.Length; i++)
			{
				var stage = progress.stages[i];
				await StageComponents[i].AnimateProgressAsync(stage.current_points, stage.total_points);
			}
		}

		public void SetStageMainRewards(MetaChallengeProgressDto progress)
		{
			for (var i = 0; i < progress.stages.Length; i++)
			{
				var stage = progress.stages[i];
				// Only the first reward of each stage is shown as its main reward; a stage with no
				// rewards makes First throw.
				var reward = RewardDataConverter.ToModel(stage.rewards.First());
				StageComponents[i].SetMainReward(reward);
			}
		}

		public void SetSpendButtonActive(bool active)
		{
			// Disabled blocks clicks, and the "up" or "dimm" state changes the look, so both stay
			// in step.
			_spendButton.Disabled = !active;
			_spendButton.ToState(active ? UpState : DimmState);
		}


		public Task CompleteStageShowAsync(int stageIndex)
		{
			return StageComponents[stageIndex].ShowCompleteAnimationAsync();
		}

		public Task CompleteStageHideAsync(int stageIndex)
		{
			return StageComponents[stageIndex].HideCompleteAnimationAsync();
		}

		public Task PlayChangeStageAnimationAsync(int stageIndex)
		{
			return StageComponents[stageIndex].ChangeStageAnimationAsync();
		}

		public Task PlayPickAnimationAsync()
		{
			// Disabled at once so a second click cannot start another flight while this one runs.
			_spendButton.Disabled = true;

			var target = _flyItemTargetNodes[_currentActiveStageIndex];
			var targetNodeStates = _flyItemTargetStates[_currentActiveStageIndex];

			var stretchMode = StretchMode.Uniform;
			var stretchDir = StretchDirection.DownOnly;

			// The flight scale comes from the bounding sizes of the target slot and the moves
			// item.
			var scale = Stretch.CalculateScale(stretchMode, stretchDir, 
				new SizeF(target.BoundingRect.Size()), new SizeF(_movesItem.BoundingRect.Size()))
				;
			// Particles and scale are reset because the last flight leaves the item at the
			// target's scale; without this a repeat pick would start from that size.
			_movesItem.FindByType<ParticleRendererNode>().ForEach(p => p.Reset());
			_movesItem.Scale(Vector2D.One);

			// The steps run in order: button sound, the button's animate state to its end, then
			// show, move and scale together over the same duration, and then the item's default
			// state, the target's anim state and the dimmed spend button.
			var actions = new Sequence(

				new FuncIntervalAction(() => _spendButtonSound.Play(), true),

				_spendButton.ChangeStateAndWait(AnimateState),

				new Parallel(
					new FuncIntervalAction(() => _movesItemStates.ToState(ShowState), true),
					_movesItem.GetMoveAction(target, MoveItemDurationMs, _flyItemFromNode),
					_movesItem.GetScaleAction(scale, MoveItemDurationMs)
				),

				new FuncIntervalAction(() => _movesItemStates.ToState(DefaultState), true),
				new FuncIntervalAction(() => targetNodeStates.ToState(AnimState), true),
				new FuncIntervalAction(() => SetSpendButtonActive(false), true)
			);

			// The task completes when the whole sequence has run on the content's frame pulse; the
			// spend button stays disabled until SetSpendButtonActive(true) is called.
			return actions.StartActionAsync(Content.GetFramePulse());
		}

		public Task PlayRoundUpdateAnimationAsync()
		{
			// The cat goes back to stage 0 while the completion animation plays its hide state.
			_catComponent.SetStage(0);
			return _completeAnimationStates.ToStateAsync(HideState);
		}

		public Task PlayPrizesUpdateAnimationAsync(MetaChallengeStageDto[] stages)
		{
			var tasks = new System.Collections.Generic.List<Task>(stages.Length);

			// Only as many stages as both arrays hold get an animation, so a longer or shorter
			// list does not throw.
			var minCount = Math.Min(stages.Length, StageComponents.Length);
			for (var i = 0; i < minCount; i++)
			{
				var stage = stages[i];
				var reward = RewardDataConverter.ToModel(stage.rewards.First());
				
				tasks.Add(StageComponents[i].PlayMainRewardUpdateAnimationAsync(reward));
			}

			// The reward animations run at the same time; the task completes when all of them end.
			return Task.WhenAll(tasks);
		}

		public async Task PlayFinishRoundAnimationAsync()
		{
			// The stages hide together before the completion animation plays its "play" state.
			await Task.WhenAll(StageComponents.Select(s => s.HideAnimationAsync()));
			await _completeAnimationStates.ToStateAsync(PlayState);
		}

		public Task ShowAnimationAsync()
		{
			var action = new FadeInAction(Content, FadeDurationMs);
			return action.StartActionAsync(Content.GetFramePulse());
		}

		public Task HideAnimationAsync()
		{
			var action = new FadeOutAction(Content, FadeDurationMs);
			return action.StartActionAsync(Content.GetFramePulse());
		}

		/// <summary>
		/// Background sound is driven through the states of the "play_sound" node, not a sound
		/// player.
		/// </summary>
		public void PlayBackgroundSound() => _playSoundStates.ToState(LoopState);
		public void StopBackgroundSound() => _playSoundStates.ToState(StopState);

		/// <summary>
		/// The chained assignment sets all three buttons to the same visibility.
		/// </summary>
		public void HideButtons() => _closeButton.Visible = _rulesButton.Visible = _spendButton.Visible = false;
		public void ShowButtons() => _closeButton.Visible = _rulesButton.Visible = _spendButton.Visible = true;

		public void SetControlsDisabled(bool disabled)
		{
			if (disabled)
			{
				// While disabled, the back button is ignored like the close button; the spend
				// button is not touched here.
				IgnoreBackButton();
			}
			else
			{
				HandleBackButton();
			}

			_closeButton.Disabled = disabled;
			_rulesButton.Disabled = disabled;
		}
		#endregion

		#region Base class overrides
		protected override void OnDispose()
		{
			// The timer component is disposed before the base popup teardown runs.
			DashboardTimerComponent.Dispose();
			base.OnDispose();
		}
		#endregion
	}
}
