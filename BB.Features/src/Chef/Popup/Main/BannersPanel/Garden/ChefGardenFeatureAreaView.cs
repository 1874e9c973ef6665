/*
 * Presents the garden tile by switching named states on six state-holder nodes and setting two
 * text fields. It keeps no data of its own, and the controller chooses which methods to call and
 * in what order. The garden button's click is re-raised as GardenButtonClicked.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Garden
{
    internal class ChefGardenFeatureAreaView : UiControl, IChefGardenFeatureAreaView
    {
        private readonly IControlComponentHolder _gardenStates;
        private readonly IControlComponentHolder _wateringBoostersStates;
        private readonly IControlComponentHolder _readyIngredientsStates;
        private readonly IControlComponentHolder _craneLightStates;
        private readonly IControlComponentHolder _autoWateringBoostStates;
        private readonly IControlComponentHolder _wateringTextStates;
        private readonly AbstractTextRendererNode _readyIngredientsText;
        private readonly AbstractTextRendererNode _wateringTimerText;

        /// <summary>
        /// Starts with an empty delegate so the click lambda can raise it without a null check.
        /// </summary>
        public event Action GardenButtonClicked = delegate { };

        public ChefGardenFeatureAreaView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _gardenStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("garden_states");
            _wateringBoostersStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("double_watering");
            _readyIngredientsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ready_ingredients");
            _autoWateringBoostStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("watering_type");
            _craneLightStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("crane_light");
            _wateringTextStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("watering_text");
            _readyIngredientsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_ready_ingredients");
            _wateringTimerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");

            // The lambda reads the event at click time, so handlers added after construction, such
            // as the controller's in OnStart, still run.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_garden").Clicked += () => GardenButtonClicked();
        }

        /// <summary>
        /// Active switches both the boost indicator and the status text to "auto". Inactive changes
        /// only the indicator, so the status text keeps its earlier state.
        /// </summary>
        public void SetAutoWateringBoostStatus(bool active)
        {
            if (active)
            {
                _autoWateringBoostStates.ToState("auto");
                _wateringTextStates.ToState("auto");
            }
            else
            {
                _autoWateringBoostStates.ToState("manual");
            }
        }

        /// <summary>
        /// The watering_boosters holder has one state per icon combination: "double", "auto",
        /// "double_auto" and "off".
        /// </summary>
        public void ShowWateringMultiplierBoost()
        {
            _wateringBoostersStates.ToState("double");
        }

        public void ShowAutoWateringBoost()
        {
            _wateringBoostersStates.ToState("auto");
        }

        public void ShowAllWateringBoosters()
        {
            _wateringBoostersStates.ToState("double_auto");
        }

        public void HideBoosterIcon()
        {
            _wateringBoostersStates.ToState("off");
        }

        /// <summary>
        /// The crane light is the inverse of the ingredients indicator. A count of 3 sets
        /// ingredients "on", light "off" and text "3". A count of 0 or below sets ingredients
        /// "off", light "on" and shows the number as is.
        /// </summary>
        public void SetReadyToCollectIngredients(int count)
        {
            if (count > 0)
            {
                _readyIngredientsStates.ToState("on");
                _craneLightStates.ToState("off");
            }
            else
            {
                _readyIngredientsStates.ToState("off");
                _craneLightStates.ToState("on");
            }
            _readyIngredientsText.SetText(count.ToString());
        }

        public void SetReadyToCollectMode()
        {
            _wateringTextStates.ToState("collect");
        }

        public void SetWateringAvailableMode()
        {
            _wateringTextStates.ToState("available");
        }

        public void SetReadyToPlantMode()
        {
            _wateringTextStates.ToState("plant");
        }

        public void SetWateringTimerText(TimeSpan timeSpan)
        {
            _wateringTimerText.SetText(TimeFormatter.ToCountdown(timeSpan));
        }

        /// <summary>
        /// Also turns the crane light off, overriding SetReadyToCollectIngredients. The controller
        /// calls that method first, so with zero ingredients and timer mode the light ends up off.
        /// </summary>
        public void SetWateringTimerMode()
        {
            _wateringTextStates.ToState("timer");
            _craneLightStates.ToState("off");
        }

        /// <summary>
        /// This holder only records availability. The other states are left untouched when the
        /// garden becomes unavailable.
        /// </summary>
        public void SetGardenFeatureStatus(bool active)
        {
            _gardenStates.ToState(active ? "available" : "unavailable");
        }
    }
}
