/*
 * An animation over a single square, awaited through ShowAsync.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    using System.Threading.Tasks;

    using BB.Assets;

    internal interface IPvpOnSquareAnimation : IContentView
    {
        Task ShowAsync();
    }
}
