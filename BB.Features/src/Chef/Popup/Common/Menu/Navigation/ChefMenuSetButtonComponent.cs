/*
 * Wraps one category set button. Update stores a set model and redraws the button from it:
 * visibility, name, cook readiness, promo sign and, when asked, the completion mark and locked
 * background. A click plays a lock-dependent sound and raises Clicked with the stored set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
    internal class ChefMenuSetButtonComponent : ChefMenuNavigationButtonComponentBase
    {
        #region EVENTS

        public event Action<CategorySetModel> Clicked = _ => { };

        #endregion

        #region CTORS

        public ChefMenuSetButtonComponent(AbstractButtonNode buttonNode, int index) : base(buttonNode, index)
        {
        }

        #endregion

        #region PROPERTIES

        public CategorySetModel CategorySetModel
        {
            get;
            private set;
        }

        #endregion

        #region METHODS

        /// <summary>
        /// The two flags let a caller redraw without touching the backgrounds or completion marks,
        /// which are otherwise reset from the model.
        /// </summary>
        public void Update(CategorySetModel newModel, bool backgroundIncluded = true, bool checkCompleteIncluded = true)
        {
            CategorySetModel = newModel;

            SetButtonVisibility(CategorySetModel.IsVisible);

            UpdateStaticStates(backgroundIncluded, checkCompleteIncluded);
        }

        /// <summary>
        /// Returns the task from switching the background to the unlock animation state.
        /// </summary>
        public Task PlayUnlockAnimationAsync(CancellationToken token = default(CancellationToken))
        {
            return Background.ToStateAsync("unlock_anim1", token);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Raises Clicked for locked sets too; the listener decides between opening the set and
        /// showing a tooltip.
        /// </summary>
        protected override void OnButtonClicked()
        {
            PlayClickSound(CategorySetModel.IsUnlocked);
            Clicked.Invoke(CategorySetModel);
        }

        #endregion

        /// <summary>
        /// Name, cook readiness and promo are always refreshed; the completion mark and background
        /// are refreshed only when their flag is set.
        /// </summary>
        private void UpdateStaticStates(bool backgroundIncluded, bool checkCompleteIncluded)
        {
            SetName(CategorySetModel.Name);
            SetCheckReadyState(CategorySetModel.CookState);
            SetPromoVisibility(CategorySetModel.HasPromo);

            if (checkCompleteIncluded)
            {
                if (CategorySetModel.IsCompleted)
                {
                    ShowCompleted();
                }
                else
                {
                    ShowUncompleted();
                }
            }

            if (backgroundIncluded)
            {
                if (CategorySetModel.IsUnlocked)
                {
                    SetUnlocked();
                }
                else
                {
                    SetLocked();
                }
            }
        }
    }
}
