/*
 * Navigation tab button for one category. Update stores the model, shows or hides the button, and
 * refreshes its name, cook state, promo marker and, optionally, its completion and lock visuals. A
 * click plays a sound chosen by the unlocked flag and raises Clicked with the stored model, so
 * Update must run before any click. Further methods play the unlock and completion animations,
 * switch the background to an opened state and disable the button.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
    class ChefMenuCategoryButtonComponent : ChefMenuNavigationButtonComponentBase
    {
        const string CategoryCompleteState = "complete";

        readonly IControlComponentHolder _unlockParticlesAnimationHolder;

        /// <summary>
        /// Starts with an empty handler, so OnButtonClicked can raise it with no subscribers.
        /// </summary>
        public event System.Action<CategoryModel> Clicked = category => {};

        public ChefMenuCategoryButtonComponent(AbstractButtonNode buttonNode, int index) : base(buttonNode, index)
        {
            _unlockParticlesAnimationHolder = buttonNode.FindById<IControlComponentHolder>("unlock_fx");
        }

        public CategoryModel CategoryModel { get; private set; }

        /// <summary>
        /// The two flags let the caller leave the background or the completion check in their
        /// current state; both default to true.
        /// </summary>
        public void Update(CategoryModel newModel, bool backgroundIncluded = true, bool checkCompleteIncluded = true)
        {
            CategoryModel = newModel;

            SetButtonVisibility(CategoryModel.IsVisible);

            UpdateStaticStates(backgroundIncluded, checkCompleteIncluded);
         }

        public async Task PlayUnlockAnimationAsync(CancellationToken token = default)
        {
            // The draw order is lifted above the highest draw order of its siblings only for the
            // duration of the animation, and restored after both the background and the particle
            // animations finish.
            var order = Button.DrawOrder;
            //Hacky way to make the unlock button draw on top of other tabs.
            Button.DrawOrder = Button.Parent.Children.Max(x => x.DrawOrder) + 1;
            await Task.WhenAll(Background.ToStateAsync("unlock_anim1", token), _unlockParticlesAnimationHolder.ToStateAsync("play", token));
            Button.DrawOrder = order;
        }

        public Task PlayCompletedAnimationAsync(CancellationToken token = default)
        {
            return CheckComplete.ToStateAsync(CategoryCompleteState, token);
        }

        /// <summary>
        /// Locking disables the button itself rather than blocking events on a parent node.
        /// </summary>
        public void BlockUserEvents(bool locked) => Button.Disabled = locked;

        public void SetOpened() => Background.ToState("bg_open");
        public void SetLockedOpen() => Background.ToState("bg_locked_open");

        protected override void OnButtonClicked()
        {
            PlayClickSound(CategoryModel.IsUnlocked);
            Clicked(CategoryModel);
        }

        /// <summary>
        /// The name, cook state and promo visibility are always refreshed; only the completion and
        /// lock visuals depend on the flags.
        /// </summary>
        private void UpdateStaticStates(bool backgroundIncluded, bool checkCompleteIncluded)
        {
            SetName(CategoryModel.Name);
            SetCheckReadyState(CategoryModel.CookState);
            SetPromoVisibility(CategoryModel.HasPromo);

            if (checkCompleteIncluded)
            {
                if (CategoryModel.IsCompleted)
                    ShowCompleted();
                else
                    ShowUncompleted();
            }

            if (backgroundIncluded)
            {
                if (CategoryModel.IsUnlocked)
                    SetUnlocked();
                else
                    SetLocked();
            }
        }
    }
}
