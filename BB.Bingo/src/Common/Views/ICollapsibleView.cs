/*
 * View that collapses and uncollapses asynchronously and reports its collapsed state.
 */
using System.Threading.Tasks;

namespace BB.Bingo.Common.Views
{
    public interface ICollapsibleView
    {
        bool Collapsed { get; }
        Task CollapseAsync();
        Task UncollapseAsync();
    }
}
