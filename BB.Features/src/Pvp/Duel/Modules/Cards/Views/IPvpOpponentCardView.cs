namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    /// <summary>
    /// The opponent's card.
    /// </summary>
    internal interface IPvpOpponentCardView : IPvpCardView
    {
    }
}
