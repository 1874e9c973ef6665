/*
 * Scene node that updates a fixed set of game components with the same game time on each of its
 * own updates, before running the base node update.
 */
using Monosyne;
using Monosyne.Components;
using Monosyne.Models;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
	public class UpdateableNode : AbstractNode
	{
		private readonly GameComponent[] _updateables;

		public UpdateableNode (Game game, params GameComponent[] updateables) : base(game)
		{
			_updateables = updateables;
		}

		public override void Update (GameTime time, TransformModel transformModel, AbstractModel[] customModels)
		{
			foreach (var updateable in _updateables)
				updateable.Update (time);
			base.Update (time, transformModel, customModels);
		}
	}
}
