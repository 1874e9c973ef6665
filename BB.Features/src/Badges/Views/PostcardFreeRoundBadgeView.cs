/*
 * A free-round badge that shows only a timer. HasTimer is true, so FreeRoundBadgeControllerBase
 * calls SetTimeLeft each second until time runs out, and SetText is ignored.
 */
namespace BB.Features.Badges.Views
{
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using PackageAttributes;
    using BB.Utils;

    [SceneResource("builtin/features/badges/free_round", "postcard_badge_timer.object")]
    public class PostcardFreeRoundBadgeView : UiControl, IPostcardFreeRoundBadgeView
    {
        private BitmapTextNode _txt_timer;

        public PostcardFreeRoundBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager) { }

        public bool HasTimer => true;

        public void SetTimeLeft(long timeLeft)
        {
            // Formats the remaining time through TimeFormatter and writes it to the timer node
            // found in InitializeComponents.
            _txt_timer.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(timeLeft));
        }

        public void SetText(string text) { }

        protected override void InitializeComponents()
        {
            _txt_timer = _rootNode.FindById<BitmapTextNode>("txt_timer");
                
            base.InitializeComponents();
        }
    }
}
