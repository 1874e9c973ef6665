/*
 * Main tournament popup scene with two placeholders that callers fill with content. It has an
 * optional splash background, switchable back-button handling, and a sounds view that plays the
 * pop-up sound when showing starts.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;
using System;

namespace BB.Features.PlayerTournament.Views
{
    [SceneResource("external/features/tournament/popups", "main_scene.object")]
    internal class TournamentPopupView
        : Popup<Unit>, ITournamentPopupView
    {
        private ITournamentSoundsView _soundsView;

        private ControlNode _ph_all_scene;
        private ControlNode _ph_won_popup;
        
        public TournamentPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }
        
        /// <summary>
        /// Placeholder is the full-scene slot and ReducedPlaceholder is the ph_won_popup slot. Both
        /// are null until InitializeComponents has run.
        /// </summary>
        public ContainerNode Placeholder        => _ph_all_scene;
        public ContainerNode ReducedPlaceholder => _ph_won_popup;

        /// <summary>
        /// Write-only switch: true enables back-button handling and false ignores the back button;
        /// the last value written wins.
        /// </summary>
        public bool ShouldHandleBackButton
        {
            set
            {
                if (value)
                {
                    HandleBackButton();
                }
                else
                {
                    IgnoreBackButton();
                }
            }
        }

        public void SetSplashBackgroundViewFactory(Func<IContentView> viewFactory)
        {
            // Appended to the root node itself, not to either placeholder.
            _rootNode.AddChild(viewFactory());
        }

        public void SetSoundsViewFactory(Func<ITournamentSoundsView> viewFactory)
        {
            _soundsView = viewFactory();

            AddOwnership(_soundsView);
        }

        /// <summary>
        /// Needs SetSoundsViewFactory to have been called first, since _soundsView is used without
        /// a null check.
        /// </summary>
        protected override void OnShowing()
        {
            _soundsView.PlaySound("tournament_pop_up");
        }

        protected override void InitializeComponents()
        {
            _ph_all_scene = _rootNode.FindById<ControlNode>("ph_all_scene");
            _ph_won_popup = _rootNode.FindById<ControlNode>("ph_won_popup");

            base.InitializeComponents();
        }
    }
}
