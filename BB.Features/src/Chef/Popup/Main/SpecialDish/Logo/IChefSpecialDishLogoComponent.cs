/*
 * Declares a logo component initialized from a logo image path, together with an enum of logo
 * owner kinds.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.SpecialDish.Logo
{
    internal interface IChefSpecialDishLogoComponent
    {
        void Initialize(string logoImagePath);
    }

    /// <summary>
    /// FeatureArea is zero, so a default-initialized value is FeatureArea.
    /// </summary>
    public enum SpecialDishLogoOwnerType
    {
        FeatureArea = 0,
        CookingAnimation,
        KitchenBackground
    }
}
