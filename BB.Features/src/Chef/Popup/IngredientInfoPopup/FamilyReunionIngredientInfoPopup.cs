/*
 * Extends the ingredient info popup with a request-from-friend action. Each time the base class
 * looks up a scroll item view through TryFindView, the popup moves its click subscription from the
 * old view to the newly found one. It keeps that view in _currentScrollView and re-raises the
 * view's click as RequestFromFriendClicked, carrying the ingredient model of the item currently
 * visible. The same stored view also serves BlockRequestFromFriendButton and the badge animation.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.IngredientInfoPopup {
    internal class FamilyReunionIngredientInfoPopup : ChefIngredientInfoPopup, IFamilyReunionIngredientInfoPopup {
        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event Action<IngredientModel> RequestFromFriendClicked = _ => { };

        private IFamilyReunionIngredientInfoPopupScrollItemView _currentScrollView;

        public FamilyReunionIngredientInfoPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IChefIngredientInfoPopupBindingFactory bindingFactory)
            : base(rootNode, contentManager, bindingFactory) { }

        /// <summary>
        /// Works only after a successful TryFindView has stored a current scroll view.
        /// </summary>
        public IDisposable BlockRequestFromFriendButton() {
            return _currentScrollView.BlockRequestFromFriendButton();
        }

        protected override bool TryFindView(
            Func<ChefIngredientInfoPopupItemViewModel, bool> predicate,
            out IChefIngredientInfoPopupScrollItemView view) {
            // Detaching from the previous view first means a view that is no longer current stops
            // raising clicks through this popup.
            if (_currentScrollView != null) {
                _currentScrollView.RequestFromFriendClicked -= OnRequestFromFriendClicked;
            }

            // The lookup writes straight into _currentScrollView, so after a failed search the
            // field holds whatever TableNode.TryFindView assigned to its out parameter.
            if (TableNode.TryFindView(predicate, out _currentScrollView)) {
                _currentScrollView.RequestFromFriendClicked += OnRequestFromFriendClicked;
                view = _currentScrollView;
                return true;
            }

            view = null;
            return false;
        }

        protected override void OnCurrentScrollItemViewSet() {
            // Badges start animating before the base handling for the new current view runs.
            _currentScrollView.AnimateBadges();
            base.OnCurrentScrollItemViewSet();
        }

        private void OnRequestFromFriendClicked() {
            RequestFromFriendClicked(VisibleItemViewModel.IngredientModel);
        }
    }
}
