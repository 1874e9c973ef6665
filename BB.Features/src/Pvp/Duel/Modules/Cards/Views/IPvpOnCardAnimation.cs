/*
 * An animation over a whole card, awaited through ShowAsync.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    using System.Threading.Tasks;

    using BB.Assets;

    internal interface IPvpOnCardAnimation : IContentView
    {
        Task ShowAsync();
    }
}
