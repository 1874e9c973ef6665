/*
 * A content view whose hiding is awaitable through HideAsync.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Coloring.Common.Win.Views
{
    internal interface IHidableView : IContentView
    {
        Task HideAsync();
    }
}
