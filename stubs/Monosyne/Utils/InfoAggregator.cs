// Plain stand-in for the engine's platform info aggregator (written from the game's one caller):
// it reports the display resolution of the platform's game view under the "Res:" keys.
using System.Collections.Generic;
using Monosyne.Platform;

namespace Monosyne.Utils
{
    public class InfoAggregator
    {
        public InfoAggregator(IPlatform platform)
        {
            var mode = platform?.GameView?.CurrentDisplayMode;
            if (mode != null)
            {
                Info["Res:Width"] = mode.Width.ToString();
                Info["Res:Height"] = mode.Height.ToString();
            }
        }

        public Dictionary<string, string> Info { get; } = new Dictionary<string, string>();
    }
}
