/*
 * A scene node that updates a fixed set of game components on each of its own updates, before
 * running the base node update. This lets components outside the scene tree be driven by the
 * scene's update pass.
 */
using Monosyne;
using Monosyne.Components;
using Monosyne.Models;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public class UpdateableNode : AbstractNode
    {
        private readonly GameComponent[] _updateables;

        public UpdateableNode(Game game, params GameComponent[] updateables) : base(game)
        {
            // With no arguments the params array is empty, and Update then only runs the base
            // update.
            _updateables = updateables;
        }

        public override void Update(GameTime time, TransformModel transformModel, AbstractModel[] customModels)
        {
            foreach (var updateable in _updateables)
            {
                updateable.Update(time);
            }
            base.Update(time, transformModel, customModels);
        }
    }
}
