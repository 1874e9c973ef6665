// Stand-in for the Monosyne game engine: a sound node that streams its sound (long music) instead of loading it whole. Nothing is played.
using Monosyne.Content;
using Monosyne.Models;
using Monosyne.Scene;
using Monosyne.Scene.V3;

namespace Monosyne.AudioPlayers
{
    public class StreamingNode : SoundPlayerNode
    {
        public StreamingNode(Game game, IContentManager contentManager, ComponentLifeMode lifeMode = ComponentLifeMode.Default) : base(game)
        {
            ContentManager = contentManager;
            LifeMode = lifeMode;
        }


        public IContentManager ContentManager { get; }

        public ComponentLifeMode LifeMode { get; }

        public string SoundName { get; set; }

        public AbstractPlayer StreamingPlayer
        {
            get => Player;
            set => Player = value;
        }
    }
}
