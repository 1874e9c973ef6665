namespace BB.Features.TopPanel.Widgets.Decorations.Common
{
    /// <summary>
    /// Widgets that can show decorations.
    /// </summary>
    public enum WidgetsSupportingDecorations
    {
        Coins,
        Credits,
        Boosts,
        Powerups,
        // The name of Credits that BB.App's Facelift credits widget uses.
        CreditsBalance = Credits
    }
}
