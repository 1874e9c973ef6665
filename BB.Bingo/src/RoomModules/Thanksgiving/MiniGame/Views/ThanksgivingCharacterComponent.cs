/*
 * Wraps the progress bar node named "progress_" plus an id: its item node and state holder, a
 * placeholder for followers and two rows of pre-round followers. Run state changes set _isRunning
 * and pass to every tracked follower. As a result, a follower added while running goes straight to
 * the run state. Followers line up leftwards, each one content width left of the previous.
 * Pre-round followers are drawn as positioned entries on reference render nodes instead of
 * separate views.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

#nullable enable
namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
	internal class ThanksgivingCharacterComponent : IThanksgivingCharacterComponent
	{
		private readonly ContainerNode _rootNode;
		private readonly ProgressBarNode _contentProgressBarNode;
		private readonly IControlComponentHolder _itemStates;
		private readonly ContainerNode _followersPlaceholder;
		private readonly AbstractNode _characterNode;
		private readonly ContainerNode _firstRowFollowersPlaceholder;
		private readonly ContainerNode _secondRowFollowersPlaceholder;

		private readonly List<IThanksgivingCharacterFollowerView> _followerViews;

		private bool _isRunning;

		/// <summary>
		/// All lookups are made under the progress node, so every id must exist inside it.
		/// </summary>
		public ThanksgivingCharacterComponent(ContainerNode rootNode, string id)
		{
			_rootNode = rootNode;
			_contentProgressBarNode = rootNode.FindById<ProgressBarNode>($"progress_{id}");

			//@formatter:off
			_characterNode = _contentProgressBarNode.FindById("item");
			_itemStates = _contentProgressBarNode.FindById<IControlComponentHolder>("item");
			_followersPlaceholder = _contentProgressBarNode.FindById<ContainerNode>("small_items_ph");
			_firstRowFollowersPlaceholder = _contentProgressBarNode.FindById<ContainerNode>("follower_0");
			_secondRowFollowersPlaceholder = _contentProgressBarNode.FindById<ContainerNode>("follower_1");
			//@formatter:on

			_followerViews = new List<IThanksgivingCharacterFollowerView>();
		}

		public Vector2D Position => _characterNode.TransformModel.Position;
		public Vector2D WorldPosition => _characterNode.Parent.CalculateLocalToWorld(Position);
		/// <summary>
		/// Counts every child of the placeholder, including nodes added by CollectFollower that are
		/// not in _followerViews.
		/// </summary>
		public int FollowersCount => _followersPlaceholder.Children.Count;

		/// <summary>
		/// The progress range always starts at 0.
		/// </summary>
		public void InitProgress(int value, int maxValue)
		{
			_contentProgressBarNode.Numeric.SetValues(0, value, maxValue);
		}

		public void SetProgressStatic(float value)
		{
			_contentProgressBarNode.Numeric.Value = value;
		}

		public Task SetStateStartRunAsync()
		{
			_isRunning = true;

			foreach (var followerView in _followerViews)
			{
				followerView.SetStateStartRun();
			}

			return StateUtils.ToStateAsync(_itemStates, "run_start");
		}

		public Task SetStateStopRunAsync()
		{
			_isRunning = false;

			foreach (var followerView in _followerViews)
			{
				followerView.SetStateStopRun();
			}

			return StateUtils.ToStateAsync(_itemStates, "run_stop");
		}

		/// <summary>
		/// The position is computed before the view joins the list, so it is placed relative to the
		/// previous follower and not to itself.
		/// </summary>
		public void ShowFollower(IThanksgivingCharacterFollowerView followerView)
		{
			followerView.SetPosition(GetPositionForNextFollower());
			_followersPlaceholder.AddChild(followerView);
			_followerViews.Add(followerView);

			if (_isRunning)
			{
				followerView.SetStateRun();
			}
		}

		/// <summary>
		/// The world position is read before the node is detached and converted into the
		/// placeholder's local space, so the node does not jump. It is inserted as the first child.
		/// </summary>
		public void CollectFollower(ContainerNode milestoneViewFollower)
		{
			var followerPosition = milestoneViewFollower.TransformModel.WorldTransform.Position;
			milestoneViewFollower.RemoveFromParent();
			milestoneViewFollower.TransformModel.Position = _followersPlaceholder.CalculateWorldToLocal(followerPosition);
			_followersPlaceholder.AddChildAsFirst(milestoneViewFollower);
		}

		public AbstractIntervalAction GetMoveAction(Vector2D moveToPosition, int durationMs)
		{
			return _characterNode.GetMoveAction(Position, moveToPosition, durationMs);
		}

		/// <summary>
		/// Returns zero for the first follower, otherwise the previous X minus its width. For
		/// example, a previous X of −40 and a width of 30 give −70.
		/// </summary>
		public Vector2D GetPositionForNextFollower()
		{
			var followerView = _followerViews.LastOrDefault();

			if (followerView is null)
			{
				return Vector2D.Zero;
			}

			return new Vector2D(followerView.Content.TransformModel.Position.X - followerView.Content.BoundingRect.Width, 0);
		}

		/// <summary>
		/// The root takes ownership of the shared view, which is referenced by every entry. Even
		/// indices go to the first row and odd to the second, so a count of 5 gives 3 and 2.
		/// </summary>
		public void SetPreRoundFollowers(IContentView followerView, int count, string resourceTag)
		{
			_rootNode.AddOwnership(followerView);

			var firstRowNode = new ReferenceRenderNode(followerView.Content.Game);
			var secondRowNode = new ReferenceRenderNode(followerView.Content.Game);

			_firstRowFollowersPlaceholder.AddChild(firstRowNode);
			_secondRowFollowersPlaceholder.AddChild(secondRowNode);

			for (var i = 0; i < count; i++)
			{
				if (i % 2 == 0)
				{
					var firstRowPosition = GetPositionForNextPreRoundFollower(firstRowNode.Infos.LastOrDefault(), followerView.Content.BoundingRect.Width);
					firstRowNode.Infos.Add(new RenderNodePositionInfo(followerView.Content, firstRowPosition, resourceTag));
				}
				else
				{
					var secondRowPosition = GetPositionForNextPreRoundFollower(secondRowNode.Infos.LastOrDefault(), followerView.Content.BoundingRect.Width);
					secondRowNode.Infos.Add(new RenderNodePositionInfo(followerView.Content, secondRowPosition, resourceTag));
				}
			}
		}

		/// <summary>
		/// Each entry sits one width left of the previous in its row, and the first sits at zero.
		/// </summary>
		private static Vector2D GetPositionForNextPreRoundFollower(RenderNodePositionInfoBase? previous, int width)
		{
			if (previous is null)
			{
				return Vector2D.Zero;
			}

			return new Vector2D(previous.Position.X - width, 0);
		}
	}
}
