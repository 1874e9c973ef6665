namespace BB.Features.PickCrab.Game.Resources.Sounds
{
    using Infra.Coordinators;

    /// <summary>
    /// Background music of a pick crab popup, played through the scene's "music" states.
    /// </summary>
    internal interface IPickCrabSoundPlayer : IMusicPlayback
    {
    }
}
