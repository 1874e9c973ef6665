/*
 * Declares a menu character that can be shown or hidden with no arguments.
 */
namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal interface IChefMenuCharacterComponent
    {
        void ShowCharacter();
        void HideCharacter();
    }
}
