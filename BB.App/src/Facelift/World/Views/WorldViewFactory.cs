using Monosyne;

namespace BB.App.Facelift.World.Views
{
    /// <summary>
    /// Creates a new WorldView bound to the stored game instance on every call.
    /// </summary>
    public class WorldViewFactory : IWorldViewFactory
    {
        private readonly Game _game;

        public WorldViewFactory(Game game)
        {
            _game = game;
        }
        
        public IWorldView CreateWorld()
        {
            return new WorldView(_game);
        }
    }
}
