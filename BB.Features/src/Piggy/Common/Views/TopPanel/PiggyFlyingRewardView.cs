/*
 * Plays the flying-credits animation from the piggy main popup scene. The length of its "play"
 * state is read once at construction, so callers know how long the flight lasts before calling
 * Play.
 */
using BB.Assets;
using BB.Features.Models.Piggy;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    [SceneResource("dynamic/features/piggy/popups/main", "credits.object")]
    internal class PiggyFlyingRewardView : UiControl, IPiggyFlyingRewardView
    {
        private readonly IControlComponentHolder _control;

        public PiggyFlyingRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _control = rootNode.FindById<IControlComponentHolder>("credits");
            FlightDuration = _control.FindStateDuration("play");
        }

        public float FlightDuration { get; }

        public void Play()
        {
            _control.ToState("play");
        }

        /// <summary>
        /// Deliberately empty here and virtual for subclasses. This view uses no piggy data.
        /// </summary>
        public virtual void SetData(PiggyInfoModel data)
        {
        }
    }
}
