/*
 * Shows one pantry pass in a scroll list with its amount, state and a live countdown to its end
 * time, and sends clicks to the bound view model. SetData either starts the countdown for an
 * active pass or resets it for an inactive one. The countdown's Updated event rewrites the time
 * text, and its Stopped event switches to the expiry animation state. The light swipe state is
 * reset on each SetData and can be replayed by index through PlayLightSwipe. OnDispose detaches
 * from the countdown before disposing it.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;


namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryPassView : UiControl, IDataView<ChefPantryPassViewModel>, IScrollItem
    {
        private readonly AbstractTextRendererNode _amountText;
        private readonly AbstractTextRendererNode _countdownText;
        private readonly IControlComponentHolder _stateControl;
        private readonly IControlComponentHolder _lightSwipeControl;

        private readonly Countdown _countdown;
        private ChefPantryPassViewModel _model;

        public ChefPantryPassView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _amountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_num");
            _countdownText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_time");
            _stateControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("pantry_pass");
            _lightSwipeControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("swipe_light");
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_active").Clicked += OnClicked;

            // The countdown runs off the root node's frame pulse and lives as long as this view.
            _countdown = new Countdown(rootNode.GetFramePulse());
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;
        }

        public IReadOnlyList<GameComponent> Views
        {
            // The whole root is the only view, and each read creates a new one-element array.
            get { return new[] {Content}; }
        }

        public Monosyne.Size ItemSize => Content.BoundingRect.Size();

        public void SetData(ChefPantryPassViewModel model, int tag = 0)
        {
            _model = model;
            _amountText.SetText(model.PantryPass.Amount.ToString());

            // Clears any swipe animation left from an earlier model, since views can be reused for
            // different data.
            _lightSwipeControl.ToState("default");

            if (model.PantryPass.IsActive)
            {
                _stateControl.ToState("default");
                // Starting toward EndTime makes Updated refresh the time text; Stopped later
                // switches the state to "expired_anim".
                _countdown.Start(model.PantryPass.EndTime);
            }
            else
            {
                _stateControl.ToState("expired");
                // Inactive passes reset the countdown so no earlier timer keeps firing into the
                // reused view.
                _countdown.Reset();
            }
        }

        public void PlayLightSwipe(int index)
        {
            // The index becomes part of the state name, e.g. 2 selects "swipe_show_2".
            _lightSwipeControl.ToState($"swipe_show_{index}");
        }

        protected override void OnDispose()
        {
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Dispose();
            base.OnDispose();
        }

        private void OnCountdownUpdated(TimeSpan timeSpan)
        {
            _countdownText.SetText(TimeFormatter.ToCountdown(timeSpan));
        }

        private void OnCountdownStopped(TimeSpan remaining)
        {
            _stateControl.ToState("expired_anim");
        }

        private void OnClicked()
        {
            _model.DoClick();
        }
    }
}
