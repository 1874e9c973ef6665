/*
 * Renders one pantry pass benefit as a table cell, with its amount, tier, an active or expired
 * state and a live countdown. The constructor finds nodes by id and hooks the button and the
 * countdown. SetData must be called before a click or AnimateBenefit, because both read the stored
 * model. An active benefit counts down to EndTime and an expired one to CooldownTime. Each tick,
 * and the stop, writes the formatted time into every "tf_time" text node. OnDispose unhooks and
 * disposes the countdown before the base disposal.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using System;
using System.Collections.Generic;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryPassBenefitView : UiControl, IDataView<ChefPantryPassBenefitViewModel>
    {
        private readonly AbstractTextRendererNode _amountText;
        /// <summary>
        /// Holds every text node with id "tf_time"; all of them receive the same countdown text.
        /// </summary>
        private readonly List<AbstractTextRendererNode> _countdownTexts;
        private readonly IControlComponentHolder _pantryPassState;
        private readonly IControlComponentHolder _tierState;
        private readonly IControlComponentHolder _lightSwipeControl;
        private readonly Countdown _countdown;
        private ChefPantryPassBenefitViewModel _model;

        public ChefPantryPassBenefitView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _amountText = rootNode
                .FindByIdAndVerify<AbstractTextRendererNode>("tf_num");

            _countdownTexts = rootNode
                .FindAllById<AbstractTextRendererNode>("tf_time");

            _pantryPassState = rootNode
                .FindByIdAndVerify<IControlComponentHolder>("pantry_pass");

            _tierState = rootNode
                .FindByIdAndVerify<IControlComponentHolder>("tiers");

            _lightSwipeControl = rootNode
                .FindByIdAndVerify<IControlComponentHolder>("swipe_light");

            rootNode
                .FindByIdAndVerify<AbstractButtonNode>("btn_active")
                .Clicked += OnClicked;

            // The countdown is driven by the root node's frame pulse.
            _countdown = new Countdown(rootNode.GetFramePulse(), 1000f, 1000f);
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;
        }

        /// <summary>
        /// The content container is exposed as the single view the table binds.
        /// </summary>
        public IReadOnlyList<GameComponent> Views => new ContainerNode[] {Content};
        
        /// <summary>
        /// The cell size is the content's bounding rectangle size.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(ChefPantryPassBenefitViewModel model, int tag = 0)
        {
            _model = model;
            
            // The swipe is reset on each bind, so a reused cell does not keep the swipe state from
            // its previous data.
            _lightSwipeControl.ToState("default");
            _amountText.SetText($"{model.PantryPass.Amount}");
            // The state name is built from the tier, for example TierId 2 becomes "tier_2".
            _tierState.ToState($"tier_{model.PantryPass.TierId}");
            
            if (model.PantryPass.IsActive)
            {
                _pantryPassState.ToState("default");
                _countdown.Start(model.PantryPass.EndTime);
            }
            else
            {
                _pantryPassState.ToState("expired");
                // Once expired, the timer shows the time remaining until the cooldown time
                // instead.
                _countdown.Start(model.PantryPass.CooldownTime);
            }
        }

        public void PlayLightSwipe(int index)
        {
            // The index is the row's position among the visible rows, so the third visible row
            // plays "swipe_show_2".
            _lightSwipeControl.ToState($"swipe_show_{index}");
        }

        public void AnimateBenefit()
        {
            // Picks the animated variant that matches the benefit's current active flag.
            _pantryPassState.ToState(_model.PantryPass.IsActive ? "default_anim" : "expired_anim");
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
            UpdateTimer(timeSpan);
        }

        private void OnCountdownStopped(TimeSpan timeSpan)
        {
            // On stop the text is forced to zero, whatever value the countdown reports.
            UpdateTimer(TimeSpan.Zero);
        }

        private void OnClicked()
        {
            // Forwards the click to the bound view model; this requires SetData to have run first.
            _model.DoClick();
        }

        private void UpdateTimer(TimeSpan timeSpan)
        {
            var timerText = TimeFormatter.ToCountdown(timeSpan);
            _countdownTexts.ForEach(x => x.SetText(timerText));
        }
    }
}
