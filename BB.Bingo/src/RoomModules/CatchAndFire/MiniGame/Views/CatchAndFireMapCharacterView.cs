/*
 * Drives the character on the catch-and-fire map. One state holder plays its movement and shooting
 * animations, another picks its skin, and three text nodes show the collected item count, the path
 * progress and the action progress. Most methods switch a state or set a text at once, while the
 * start-shoot and init transitions return the ToStateAsync task for the caller to await.
 * GetDecreaseCollectedItemsCountAction only builds an action that counts the item label down and
 * can hide the counter effect; the caller must run it.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireMapCharacterView : UiControl, ICatchAndFireMapCharacterView
	{
		private readonly IControlComponentHolder _characterStates;
		private readonly IControlComponentHolder _skinStates;
		private readonly IControlComponentHolder _collectedItemsCounterStates;
		private readonly AbstractTextRendererNode _collectedItemsCountNode;
		private readonly AbstractTextRendererNode _pathProgressNode;
		private readonly AbstractTextRendererNode _actionProgressNode;

		public CatchAndFireMapCharacterView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_characterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("character");
			_skinStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_skin");
			_collectedItemsCounterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_effect");
			_collectedItemsCountNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("items_count_tf");
			_pathProgressNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("progress_tf");
			_actionProgressNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("action_progress_tf");
		}

		public void SetActionState()
		{
			_characterStates.ToState("shooting");
		}

		public void SetStopActionState()
		{
			_characterStates.ToState("end_shoot");
		}

		public void SetFinishState()
		{
			_characterStates.ToState("finish");
		}

		public void SetMoveState()
		{
			_characterStates.ToState("move");
		}

		public void SetEndMoveState()
		{
			_characterStates.ToState("end_move");
		}

		public void SetMode(int modeIndex)
		{
			// The index picks a skin state by name, so 2 selects mode_2 on the item_skin node.
			_skinStates.ToState($"mode_{modeIndex}");
		}

		public void SetCollectedItemsCount(int collectedItemsCount)
		{
			_collectedItemsCountNode.SetText(collectedItemsCount.ToString());
		}

		public void SetPathProgressPoints(int progress)
		{
			_pathProgressNode.SetText(GetVisibleProgress(progress));
		}

		public void SeActionProgressPoints(int progress)
		{
			_actionProgressNode.SetText(GetVisibleProgress(progress));
		}

		public System.Threading.Tasks.Task SetStartActionStateAsync()
		{
			return _characterStates.ToStateAsync("start_shoot");
		}

		public System.Threading.Tasks.Task SetInitStateAsync()
		{
			return _characterStates.ToStateAsync("init");
		}

		public AbstractAction GetDecreaseCollectedItemsCountAction(
			int startValue, int endValue, float durationMs, bool isFinished,
			Action<int> decreaseInterpolateIntervalAction, Action finishSoundAction)
		{
			// With isFinished false the sequence ends in an empty action, so only the count-down
			// runs.
			AbstractAction finishAction = EmptyAction.Instance;
			if (isFinished)
			{
				// When finished, the label is cleared first, and then the hide_effect state change
				// and the finish sound run together.
				finishAction = new Sequence(
					new FuncAction(()=>_collectedItemsCountNode.SetText(string.Empty)),
					new Parallel(
						_collectedItemsCounterStates.ChangeStateAndWait("hide_effect"),
						new FuncAction(finishSoundAction)));
				// Taking the hide_effect time out of the count-down keeps the whole sequence at
				// the requested length; for example, 1000 with a 300 hide_effect leaves 700 for
				// counting.
				durationMs -= _collectedItemsCounterStates.FindActionDuration("hide_effect");
			}

			AbstractAction decreaseCollectedCountAction = new Sequence(
				new AnimateTextLabelIntValueAction(
						 _collectedItemsCountNode,
						 startValue,
						 endValue,
						 durationMs,
						 MathHelper.LinearIntInterpolationDelegate)
					.WithAction(decreaseInterpolateIntervalAction),
				 finishAction);

			return decreaseCollectedCountAction;
		}

		/// <summary>
		/// Zero and negative progress show nothing, and positive values get a plus sign, so 12
		/// becomes +12.
		/// </summary>
		private static string GetVisibleProgress(int progress)
		{
			if (progress <= 0)
			{
				return string.Empty;
			}
			return "+" + progress.ToCommaSeparatedString();
		}
	}
}
