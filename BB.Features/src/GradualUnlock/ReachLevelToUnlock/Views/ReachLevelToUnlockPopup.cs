using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Coloring.Common.Win.Views;
using BB.Features.GradualUnlock.Model;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.GradualUnlock.ReachLevelToUnlock.Views
{
    /// <summary>
    /// Reach-level popup view: shows the required level and a feature-specific content state, and
    /// raises events for the command's analytics. The green button forwards its click through
    /// ButtonClicked and is also passed to HandleCloseButton. OnShowed raises Appeared before the
    /// base popup handling runs.
    /// </summary>
    class ReachLevelToUnlockPopup : Popup<Unit>, IReachLevelToUnlockPopup
    {
        private readonly IControlComponentHolder _popup;
        private readonly IControlComponentHolder _featureContentState;
        private readonly BitmapTextNode _level;

        public event Action Appeared = () => { };
        public event Action ButtonClicked = () => { };

        public ReachLevelToUnlockPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popup = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _featureContentState = rootNode.FindByIdAndVerify<IControlComponentHolder>("feature_content");
            _level = rootNode.FindByIdAndVerify<BitmapTextNode>("tf_level");

            var greenButton = rootNode.FindByIdAndVerify<ButtonNode>("green_button");
            // ButtonClicked fires from this button's Clicked event.
            greenButton.Clicked += () => ButtonClicked.Invoke();
            HandleCloseButton(greenButton);
        }

        public void SetLevel(int level) => _level.SetText(level.ToString());

        public void SetFeature(GradualUnlockFeature feature)
        {
            // Features without a case leave the content state unchanged rather than throwing.
            switch (feature)
            {
                case GradualUnlockFeature.Teams:
                    _featureContentState.ToState("teams");
                    break;
                case GradualUnlockFeature.Chef:
                    _featureContentState.ToState("chef");
                    break;
                case GradualUnlockFeature.SpecialEvents:
                    _featureContentState.ToState("events");
                    break;
            }
        }

        /// <summary>
        /// Plays the popup's "hide" state and completes when that transition finishes.
        /// </summary>
        public Task HideAsync() => _popup.ToStateAsync("hide");

        protected override void OnShowed()
        {
            // Raised before base.OnShowed, so the impression handler runs first.
            Appeared.Invoke();

            base.OnShowed();
        }
    }
}
