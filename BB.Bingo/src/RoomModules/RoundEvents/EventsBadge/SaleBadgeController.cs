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
    /// A static sale badge whose text is created when needed and attached to or detached from the canvas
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

        protected override void OnStart()
        {
            if (_badge == null)
                OnInitialize();
            Canvas.AddChild(_badge);
        }

        /// <summary>
        /// The badge is removed with Destroy mode and the field is cleared, so a new badge is created on
        /// the next start.
        /// </summary>
        protected override void OnStop()
        {
            Canvas.RemoveChild(_badge, ComponentRemoveMode.Destroy);
            _badge = null;
        }

        protected override void OnDispose() => _badge.DisposeIfNotNull();
    }
}
