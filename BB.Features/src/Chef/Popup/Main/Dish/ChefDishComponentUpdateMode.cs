namespace BB.Features.Chef.Popup.Main.Dish
{
    /// <summary>
    /// Selects whether dish area updates animate and how.
    /// </summary>
    internal enum ChefDishComponentUpdateMode
    {
        NoAnimation,
        InitialAnimation,
        RegularAnimation,
        // Applies the data with no show animation.
        Instant = NoAnimation
    }
}
