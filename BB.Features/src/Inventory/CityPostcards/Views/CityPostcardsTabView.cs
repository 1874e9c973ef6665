/*
 * Wraps the inventory collections scene as the category tab view. The constructor finds four tab
 * buttons, the subtitle text and two placeholders by id, and turns each button click into one of
 * four category events. The controller then sets CityCategory to mark the selected tab, uses the
 * two placeholders to host the postcards content and the collection-pass widget, and calls
 * WithMode to pick the subtitle. The view keeps no record of which category is selected.
 */
using BB.Assets;
using BB.Features.City.Models;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Collections.Generic;
using BB.MonosyneExt.Utils;

namespace BB.Features.Inventory.CityPostcards.Views
{
    [SceneResource("builtin/features/inventory/inventory", "collections.object")]
    public class CityPostcardsTabView : ContentView, ICityPostcardsTabView
    {
        #region Data

        /// <summary>
        /// Subtitles are fixed here, with no localisation lookup.
        /// </summary>
        const string UserSubtitle = "Choose a city to see your current progress!";
        const string FriendSubtitle = "Choose a city to see your friend's current progress!";

        /// <summary>
        /// Empty default handlers let a click be raised with no subscriber without a null check.
        /// </summary>
        public event Action BingoCategoryClicked = () => { };
        public event Action SpecialCategoryClicked = () => { };
        public event Action SlotsCategoryClicked = () => { };
        public event Action SeasonalCategoryClicked = () => { };

        readonly ButtonNode _buttonBonus;
        readonly ButtonNode _buttonSeasonal;
        readonly ButtonNode _buttonBingo;
        readonly MultilineBitmapTextNode _txtSubtitle;
        readonly ControlNode _collectionsContentPlaceholder;
        readonly ButtonNode _buttonSlots;
        readonly ContainerNode _collectionPassPlaceholder;
        readonly Action[] _inactivateCityActions;
        readonly Dictionary<CityCategory, Action> _activeCityActions;

        #endregion
        #region Constructor

        public CityPostcardsTabView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Each node is looked up by its string id, so renaming a node in the scene means
            // changing the matching string here.
            _buttonBonus = rootNode.FindByIdAndVerify<ButtonNode>("button_bonus");
            _buttonSeasonal = rootNode.FindByIdAndVerify<ButtonNode>("button_seasonal");
            _buttonBingo = rootNode.FindByIdAndVerify<ButtonNode>("button_bingo");
            _txtSubtitle = rootNode.FindByIdAndVerify<MultilineBitmapTextNode>("txt_subtitle");
            _collectionsContentPlaceholder = rootNode.FindByIdAndVerify<ControlNode>("collections_content_placeholder");

            var slotsIconStates = rootNode.FindByIdAndVerify<ControlNode>("slots_icon_states");
            // The slots button sits inside slots_icon_states rather than directly under the root
            // node.
            _buttonSlots = slotsIconStates.FindByIdAndVerify<ButtonNode>("button_slots");
            _collectionPassPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("collection_pass_ph");
            
            // The lambdas read the event field when the click happens, so handlers the controller
            // subscribes later still receive clicks.
            _buttonBingo.Clicked += () => BingoCategoryClicked();
            // The button named bonus raises SpecialCategoryClicked, so the Special category is
            // shown on the bonus button, matching the Special entry in _activeCityActions.
            _buttonBonus.Clicked += () => SpecialCategoryClicked();
            _buttonSeasonal.Clicked += () => SeasonalCategoryClicked();
            _buttonSlots.Clicked += () => SlotsCategoryClicked();
            
            // The order does not matter: all four buttons are reset to "up" before the active one
            // is selected.
            _inactivateCityActions = new[]
                    {ShowButtonBingoUpState, ShowButtonBonusUpState, ShowButtonSlotsUpState, ShowButtonSeasonalUpState};
            // There is one entry per tab category; a new category needs an entry here and an
            // up-state action in _inactivateCityActions.
            _activeCityActions = new Dictionary<CityCategory, Action>
            {
                    {CityCategory.Bingo, ShowButtonBingoSelectedState},
                    {CityCategory.Special, ShowButtonBonusSelectedState},
                    {CityCategory.Slots, ShowButtonSlotsSelectedState},
                    {CityCategory.Seasonal, ShowButtonSeasonalSelectedState}
            };
        }

        #endregion
        #region ICityPostcardsTabView

        /// <summary>
        /// The two placeholders are exposed so the controller can place the collection-pass widget
        /// and the active tab's postcards inside this view.
        /// </summary>
        public ContainerNode CollectionPassPlaceholder => _collectionPassPlaceholder;
        public ContainerNode PostcardsPlaceholder => _collectionsContentPlaceholder;

        /// <summary>
        /// The property is set-only. Each set first puts all four buttons in "up", then selects
        /// one. For example, setting Slots leaves bingo, bonus and seasonal in "up" and puts slots
        /// in "selected".
        /// </summary>
        public CityCategory CityCategory
        {
            set
            {
                foreach (var inactivateCityAction in _inactivateCityActions)
                {
                    inactivateCityAction();
                }

                // Throws KeyNotFoundException for a category with no button entry.
                _activeCityActions[value]();
            }
        }

        public ICityPostcardsTabView WithMode(InventoryMode mode)
        {
            // Any mode other than User gets the friend subtitle.
            _txtSubtitle.SetText(mode == InventoryMode.User ? UserSubtitle : FriendSubtitle);
            // The view returns itself so the call can be chained directly after the view is
            // created.
            return this;
        }
        
        #endregion

        #region Private Implementation

        #region Button Bonus State

        /// <summary>
        /// Each button uses two state names, "up" and "selected", which ToState switches between.
        /// </summary>
        void ShowButtonBonusUpState() { _buttonBonus.ToState("up"); }
        void ShowButtonBonusSelectedState() { _buttonBonus.ToState("selected"); }

        #endregion
        #region Button Slots State

        void ShowButtonSlotsUpState() { _buttonSlots.ToState("up"); }
        void ShowButtonSlotsSelectedState() { _buttonSlots.ToState("selected"); }

        #endregion
        #region Button Seasonal State

        void ShowButtonSeasonalUpState() { _buttonSeasonal.ToState("up"); }
        void ShowButtonSeasonalSelectedState() { _buttonSeasonal.ToState("selected"); }

        #endregion
        #region Button Bingo State

        void ShowButtonBingoUpState() { _buttonBingo.ToState("up"); }
        void ShowButtonBingoSelectedState() { _buttonBingo.ToState("selected"); }

        #endregion
        #endregion
    }
}
