/*
 * Builds one CollectionPassItem per model, tied to the game's frame pulse.
 */
using BB.Features.CollectionPass.Common.Models;
using Monosyne;

namespace BB.Features.CollectionPass.Common
{
    public class CollectionPassFactory : ICollectionPassFactory
    {
        private readonly Game _game;

        public CollectionPassFactory(Game game)
        {
            _game = game;
        }

        public CollectionPassItem CreatePass(CollectionPassModel passModel)
        {
            // The item receives _game.FramePulse along with the model.
            return new CollectionPassItem(_game.FramePulse, passModel);
        }
    }
}
