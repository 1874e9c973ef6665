/*
 * Declares a popup contract whose showing is awaited through a returned Task.
 */
using System.Threading.Tasks;

namespace BB.Features.Utils.Showing.Views
{
    public interface IShowablePopup
    {
        Task ShowAsync();
    }
}
