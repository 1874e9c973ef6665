using Monosyne.Actions;

namespace BB.Features.Craft.MiniGame.Views
{
    /// <summary>
    /// The animator's forms of GetCompleteAction: it hides the spend lightning only on the last
    /// tier, whose completion is the final animation.
    /// </summary>
    internal static class CraftTierViewExtensions
    {
        public static AbstractAction GetCompleteAction(this ICraftTierView view) => view.GetCompleteAction(false);

        public static AbstractAction GetCompleteAction(this ICraftTierView view, bool withHideLightning) =>
            view.GetCompleteAction(isLast: withHideLightning);
    }
}
