/*
 * View that plays a reward "fly" animation by moving its root node into the "play" state and
 * exposes that state's duration, so callers can time follow-up steps.
 */
namespace BB.Features.DailyBonus.Views
{
    using BB.Assets;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;

    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    using PackageAttributes;

    public class FlyRewardView : UiControl, IFlyRewardView
    {
        private const string PlayState = "play";

        private readonly IControlComponentHolder _controlComponentHolder;

        public FlyRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The root node must implement IControlComponentHolder; otherwise the as-cast leaves
            // this field null and both FlyDuration and Play dereference null.
            _controlComponentHolder = rootNode as IControlComponentHolder;
        }

        public float FlyDuration
        {
            get
            {
                return _controlComponentHolder.FindStateDuration(PlayState);
            }
        }

        /// <summary>
        /// Starts the animation and returns at once; callers wait for FlyDuration themselves.
        /// </summary>
        public void Play()
        {
            _controlComponentHolder.ToState(PlayState);
        }
    }
}
