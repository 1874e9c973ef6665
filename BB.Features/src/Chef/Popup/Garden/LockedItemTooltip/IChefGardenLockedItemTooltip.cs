/*
 * Tooltip for locked items. SetMessage sets its text, and SetType takes whether it describes a
 * category. ShowAsync places it in a container node together with a button that accepts touches.
 */
namespace BB.Features.Chef.Popup.Garden.LockedItemTooltip
{
    using System.Threading.Tasks;
    using BB.Assets;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    internal interface IChefGardenLockedItemTooltip : IContentView
    {
        void SetMessage(string message);

        void SetType(bool isCategory);

        Task ShowAsync(ContainerNode placeholder, AbstractButtonNode buttonForAcceptTouches);
    }
}
