/*
 * Declares where the collection pass assets live. It resolves view paths for the inventory widget,
 * the winning, confirmation and expired popups, the use animation and tooltip items, plus the
 * widget config, reward icon and tutorial paths.
 */
namespace BB.Features.CollectionPass.Common
{
    public interface ICollectionPassPathResolver
    {
        /// <summary>
        /// Resolves path to inventory widget popup view.
        /// </summary>
        string ResolveInventoryWidgetViewPath();
        
        string ResolveWinningPopupViewPath();
        
        string ResolveUseAnimationViewPath();
        
        string ResolveConfirmationPopupViewPath();
        
        string ResolveInventoryTooltipItemViewPath();
        
        string ResolveInventoryWidgetConfigPath();
        
        string ResolveRewardIconPath();
        
        string ResolveExpiredPopupViewPath();
        
        string ResolveTutorialPath();
    }
}
