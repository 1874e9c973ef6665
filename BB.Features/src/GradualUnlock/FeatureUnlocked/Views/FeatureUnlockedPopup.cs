/*
 * Popup that announces a newly unlocked gradual-unlock feature and closes with a result saying
 * whether to open it. The constructor binds nodes by id, wiring the open button to OpenFeature and
 * the later button to Close. SetFeature switches the content holder to the state for the given
 * feature, and HideAsync plays the popup's hide state. The Appeared event fires when the popup is
 * shown.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.GradualUnlock.FeatureUnlocked.Views
{
    internal class FeatureUnlockedPopup : Popup<FeatureUnlockedPopupResult>, IFeatureUnlockedPopup
    {
        private readonly IControlComponentHolder _popup;
        private readonly IControlComponentHolder _featureContentState;

        /// <summary>
        /// Starts with an empty handler so OnShowed can raise it without a null check even when
        /// nobody has subscribed.
        /// </summary>
        public event Action Appeared = () => { };

        public FeatureUnlockedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popup = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _featureContentState  = rootNode.FindByIdAndVerify<IControlComponentHolder>("feature_content");
            
            // Each button closes the popup through DoClose with its own result value.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("open_feature_button")
                    .Clicked += () => DoClose(FeatureUnlockedPopupResult.OpenFeature);

            rootNode.FindByIdAndVerify<AbstractButtonNode>("later_button")
                    .Clicked += () => DoClose(FeatureUnlockedPopupResult.Close);
            
            // Back-button presses are ignored for this popup.
            IgnoreBackButton();
        }

        /// <summary>
        /// Maps each feature to a named state of the feature_content holder, for example Teams to
        /// "teams" and SeasonalRooms to "seasonal". A value with no matching case leaves the
        /// current state unchanged.
        /// </summary>
        public void SetFeature(GradualUnlockFeature feature)
        {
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
                case GradualUnlockFeature.SeasonalRooms:
                    _featureContentState.ToState("seasonal");
                    break;
                case GradualUnlockFeature.BonusRooms:
                    _featureContentState.ToState("bonus");
                    break;
            }
        }

        public Task HideAsync()
        {
            return _popup.ToStateAsync("hide");
        }

        protected override void OnShowed()
        {
            // Subscribers hear Appeared before the base class runs its own OnShowed handling.
            Appeared();
            base.OnShowed();
        }
    }
}
