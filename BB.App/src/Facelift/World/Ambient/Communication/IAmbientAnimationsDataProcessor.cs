using BB.App.Facelift.World.Ambient.Models;
using BB.Features.Communication.GameSettings;

namespace BB.App.Facelift.World.Ambient.Communication
{
    /// <summary>
    /// Reads the world's ambient animations from the game settings answer.
    /// </summary>
    internal interface IAmbientAnimationsDataProcessor : IGameSettingsDataProcessor<WorldAmbientAnimationsModel>
    {
    }
}
