using BB.Assets;
using BB.Controllers;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.Communication.StaticData;
using BB.MonosyneExt;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge
{
    /// <summary>
    /// A static sale badge whose text is created once and attached to or detached from the canvas
    /// on start and stop.
    /// </summary>
    internal class SaleBadgeController : ControllerBase
    {
        private readonly IBadgeViewFactory _badgeViewFactory;
        private ITextBadgeView _badge;

        public SaleBadgeController(IBadgeViewFactory badgeViewFactory) =>
            _badgeViewFactory = badgeViewFactory;

        protected override void OnInitialize()
        {
            var msg = LanguageManager.GetText(157);
            _badge = _badgeViewFactory.CreateTextBadge(Features.Badges.BadgeType.Sale, msg);
            _badge.Scale(Canvas);
        }

        protected override void OnStart() => Canvas.AddChild(_badge);

        /// <summary>
        /// The badge is removed with Destroy mode but kept in the field, and it is added again on
        /// the next start.
        /// </summary>
        protected override void OnStop() => Canvas.RemoveChild(_badge, ComponentRemoveMode.Destroy);

        protected override void OnDispose() => _badge.DisposeIfNotNull();
    }
}
