/*
 * Show and hide animation setup for a meta challenge popup. On each build it puts the popup's own
 * async show or hide animation in as a part, then lets the generic behaviour add its fade, arrow
 * and color steps. The scale limits are fixed when the behaviour is constructed.
 */
using BB.Assets;
using BB.Features.MetaChallenge.Common.Views;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using BB.Assets;

namespace BB.Features.MetaChallenge.Common
{
    internal class MetaChallengeShowingBehavior : GenericShowingBehavior
    {
        private const float DefaultMinScale = 0.9f;
        private const float DefaultMaxAspectRatio = 1.7786666f;
        /// <summary>
        /// This popup supplies the show and hide animations that each build adds to the sequence.
        /// </summary>
        private readonly IMetaChallengePopup _view;
        
        internal MetaChallengeShowingBehavior(IMetaChallengePopup view)
        {
            _view = view;
            ShowOptions = ShowingBehaviorOptions.RotatingArrow
                | ShowingBehaviorOptions.Fade;
            HideOptions = ShowingBehaviorOptions.Color
                | ShowingBehaviorOptions.Fade;
            // The minimum scale and the maximum aspect ratio come from the constants above. The
            // other two bounds are written here as literals.
            ScalableSettings = new ScalableSettings(DefaultMinScale, 1f, 1.3333334f, DefaultMaxAspectRatio);
        }

        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            // The popup's show animation is wrapped as the part's async step, with empty start and
            // end callbacks. It is added before the base parts, so it is registered ahead of the
            // generic options.
            var partBehavior = new PartBehavior(view, () => {}, _view.ShowAnimationAsync, () => {});
            builder.AddPart(partBehavior);
            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            // Mirrors the show build, using the popup's hide animation ahead of the base color and
            // fade parts.
            var partBehavior = new PartBehavior(view, () => {}, _view.HideAnimationAsync, () => {});
            builder.AddPart(partBehavior);
            base.OnBuildHide(builder, view, child);
        }
    }
}
