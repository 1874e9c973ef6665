/*
 * Contract for a boost badge view. It takes a background style and an icon view, sets its title
 * text, shows a remaining time, and plays appearance, static or awaitable hide presentations.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Badges.Views
{
    public interface IBoostBadgeView : IContentView, IDisposableOwner
    {
        BoostBackgroundStyleType BackStyle { set; }
        void SetIconView(IBoostIconView view);
        /// <summary>
        /// Returns an IBoostBadgeView, so the title setup and further configuration can be chained
        /// in one expression.
        /// </summary>
        IBoostBadgeView WithTitle(string title);
        IBoostBadgeView WithTitleAndDescription(string title, string description);
        
        Task ShowHideAnimationAsync();
        void ShowAppearanceAnimation();
        void ShowStatic();
        void SetTimeLeft(long timeS);
    }

    public enum BoostBackgroundStyleType
    {
        Undefined,
        Critical,
        Normal,
        RoomRelatedGlobalBoost,
        Inactive,
        InactiveHighlighted,
        // The Bff boost badge's background (BB.Bingo RoundEvents RoomBadgeViewFactory).
        Rectangle,
        // Names BB.Bingo's room boosts badge (RoundEvents BoostsBadgeController) reads.
        Transp = Critical,
        /// <summary>
        /// Colored equals Normal and Transp equals Critical, so a comparison against either name of
        /// a pair matches both.
        /// </summary>
        Colored = Normal,
    }
}
