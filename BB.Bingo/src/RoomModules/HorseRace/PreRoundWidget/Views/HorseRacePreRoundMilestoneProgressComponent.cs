/*
 * Shows how far the user and the bot have got along a milestone track. Each side has a bar and a
 * head-icon bar, and both always receive the same numbers, so the head shows the same position as
 * its bar. The user's head icon has a set of mode states, and a "changeModeRequired" event from
 * the layout is re-raised as ChangeModeRequired. Left and right milestone markers are chosen by
 * enum value. A world-space point on the user icon is computed for a fly animation to aim at.
 */
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
	internal class HorseRacePreRoundMilestoneProgressComponent : IHorseRacePreRoundMilestoneProgressComponent
	{
		/// <summary>
		/// Starts with an empty delegate so that raising the event with no subscribers does not
		/// fail on null.
		/// </summary>
		public event Action ChangeModeRequired = () => { };

		private readonly ProgressBarNode _userProgressBarNode;
		private readonly ProgressBarNode _botProgressBarNode;
		private readonly ProgressBarNode _userIconProgressBarNode;
		private readonly ProgressBarNode _botIconProgressBarNode;
		private readonly IControlComponentHolder _userIconModesStates;
		private readonly IControlComponentHolder _leftMilestoneStates;
		private readonly IControlComponentHolder _rightMilestoneStates;
		private readonly AbstractNode _flyMaskTargetNode;

		public HorseRacePreRoundMilestoneProgressComponent(
			ContainerNode rootNode)
		{
			_userProgressBarNode = rootNode.FindById<ProgressBarNode>("progress_user");
			_botProgressBarNode = rootNode.FindById<ProgressBarNode>("progress_bot");

			_userIconProgressBarNode = rootNode.FindById<ProgressBarNode>("progress_head_user");
			_botIconProgressBarNode = rootNode.FindById<ProgressBarNode>("progress_head_bot");
			// The mode state holder is found inside the user's head bar, not directly under the
			// root.
			_userIconModesStates = _userIconProgressBarNode.FindById<IControlComponentHolder>("item");

			_leftMilestoneStates = rootNode.FindById<IControlComponentHolder>("milestones_left");
			_rightMilestoneStates = rootNode.FindById<IControlComponentHolder>("milestones_right");

			UserIconNode = rootNode.FindById<ControlNode>("item");
			// The event argument is ignored, and the event is re-raised with no data.
			UserIconNode.AddEventHandler("changeModeRequired", _ => ChangeModeRequired());

			_flyMaskTargetNode = UserIconNode.FindById("finish_fly_ph");
		}

		public ControlNode UserIconNode { get; }

		public void InitUserProgress(int value, int maxValue)
		{
			// Sets minimum 0, the current value and the maximum on the bar and on its head, so
			// both share one range.
			_userProgressBarNode.Numeric.SetValues(0.0f, value, maxValue);
			_userIconProgressBarNode.Numeric.SetValues(0.0f, value, maxValue);
		}

		public void InitBotProgress(int value, int maxValue)
		{
			_botProgressBarNode.Numeric.SetValues(0.0f, value, maxValue);
			_botIconProgressBarNode.Numeric.SetValues(0.0f, value, maxValue);
		}

		public void SetUserBffMode(int mode)
		{
			_userIconModesStates.ToState($"mode{mode}");
		}

		public void ShowUserBffModeIncreased()
		{
			// Going through "default" first means "mode_change" is always entered from "default",
			// even when it was already the current state; ShowUserBffModeDecreased does the same
			// with "mode_reduce".
			_userIconModesStates.ToState("default");
			_userIconModesStates.ToState("mode_change");
		}

		public void ShowUserBffModeDecreased()
		{
			_userIconModesStates.ToState("default");
			_userIconModesStates.ToState("mode_reduce");
		}

		public void SetUserBffModeStatic()
		{
			_userIconModesStates.ToState("default");
		}

		/// <summary>
		/// Only the value changes, so the range from InitBotProgress stays in force and must have
		/// been set first.
		/// </summary>
		public void SetBotProgress(int value)
		{
			_botProgressBarNode.Numeric.Value = value;
			_botIconProgressBarNode.Numeric.Value = value;
		}

		public void SetLeftMilestone(HorseRaceMilestoneType type)
		{
			// The enum is cast to int for the key, so a member with value 2 selects "type2".
			_leftMilestoneStates.ToState($"type{(int)type}");
		}

		public void SetRightMilestone(HorseRaceMilestoneType type)
		{
			_rightMilestoneStates.ToState($"type{(int)type}");
		}

		public void HideBotIcon()
		{
			// Only the bot's head is hidden; the bot's progress bar stays visible.
			_botIconProgressBarNode.Hidden = true;
		}

		public void ShowBotIcon()
		{
			_botIconProgressBarNode.Hidden = false;
		}

		public Vector2D CalculateFlyMaskTargetWorldPosition()
		{
			// The placeholder's position is in its parent's local space, so it is converted
			// through the parent to get world coordinates.
			return _flyMaskTargetNode.Parent.CalculateLocalToWorld(_flyMaskTargetNode.TransformModel.Position);
		}
	}
}
