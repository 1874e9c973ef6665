/*
 * Garden rules popup whose result is a close result value. Show and hide are both awaitable.
 */
namespace BB.Features.Chef.Popup.Garden.Rules.Common
{
    using System.Threading.Tasks;
    using BB.Assets;

    internal interface IChefGardenRulesPopup : IContentViewWithResult<ChefGardenRulesPopupCloseResult>
    {
        Task ShowAsync();

        Task HideAsync();
    }
}
