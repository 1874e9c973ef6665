/*
 * A card layout part whose only operation is an awaitable show.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Layout
{
    using System.Threading.Tasks;

    internal interface IPvpCardComponent
    {
        Task ShowAsync();
    }
}
