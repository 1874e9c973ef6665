using BB.Features.Chef.Infrastructure;

namespace BB.Features.Chef.Popup.Main.Infrastructure
{
    /// <summary>
    /// The lock held while a dish is being selected; the menu, dish, banners and ingredients bar
    /// follow its state.
    /// </summary>
    internal interface ISelectDishLocker : IGroupLocker
    {
    }
}
