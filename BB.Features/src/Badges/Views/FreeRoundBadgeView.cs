/*
 * A free-round badge that shows text but no timer. HasTimer is false, so the countdown loop in
 * FreeRoundBadgeControllerBase ends at once, and SetTimeLeft does nothing.
 */
namespace BB.Features.Badges.Views
{
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using PackageAttributes;

    [SceneResource("builtin/features/badges/free_round", "badge_free_round.object")]
    public class FreeRoundBadgeView : UiControl, IFreeRoundBadgeView
    {
        private MultilineBitmapTextNode _badge_text;

        public FreeRoundBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager) { }

        public bool HasTimer => false;

        public void SetTimeLeft(long timeLeft) { }

        /// <summary>
        /// Needs InitializeComponents to have run first, or _badge_text is still null.
        /// </summary>
        public void SetText(string text)
        {
            _badge_text.SetText(text);
        }
        
        protected override void InitializeComponents()
        {
            // The text node is found by the id badge_text directly under the root before the base
            // initialization runs.
            _badge_text = _rootNode.FindById<MultilineBitmapTextNode>("badge_text");
                
            base.InitializeComponents();
        }
    }
}
