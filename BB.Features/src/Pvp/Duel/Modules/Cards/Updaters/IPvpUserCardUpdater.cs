namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    /// <summary>
    /// A card updater for the user's card.
    /// </summary>
    internal interface IPvpUserCardUpdater : IPvpCardUpdater
    {
    }
}
