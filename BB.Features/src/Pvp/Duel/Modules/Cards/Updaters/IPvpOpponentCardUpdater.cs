namespace BB.Features.Pvp.Duel.Modules.Cards.Updaters
{
    /// <summary>
    /// A card updater for the opponent's card.
    /// </summary>
    internal interface IPvpOpponentCardUpdater : IPvpCardUpdater
    {
    }
}
