/*
 * View for a planted spot that shows watering progress as a current and a required amount and
 * plays growth stages through the spot state holder. Setup applies a spot model immediately, while
 * most other members return actions for the caller to sequence and run. Spot holds the last
 * applied model, and GetWaterAction compares each new model against it to decide whether a growth
 * transition follows the counting animation.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Garden.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefGardenPlantedSpotView : ChefGardenGlowingSpotViewBase<ChefGardenPlantedSpot>, IChefGardenPlantedSpotView
    {
        private readonly IControlComponentHolder _waterAmountStates;
        private readonly ContainerNode _seedViewPlaceholder;

        private readonly AbstractTextRendererNode _currentAmountText;
        private readonly AbstractTextRendererNode _maxAmountText;

        protected readonly IControlComponentHolder SpotStates;

        public ChefGardenPlantedSpotView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            "btn_spot_active", rootNode, contentManager)
        {
            _waterAmountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("water_amount");
            SpotStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("spot_planted_states");
            _seedViewPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ingredient_ph");
            _currentAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_1");
            _maxAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_2");
        }

        public override void Setup(ChefGardenPlantedSpot spot)
        {
            Spot = spot;
            _maxAmountText.SetText(spot.Seed.RequiredWaterAmount.ToString());
            _currentAmountText.SetText(spot.WaterAmount.ToString());
            // Jumps to the "static_" variant of the stage, for example "static_sprout", and starts
            // it without waiting; states other than Sprouted and Grown get an empty action.
            GetToStateAction(spot.State, "static_").StartAction(SpotStates.FramePulse);
        }

        public AbstractAction GetWaterAction(ChefGardenPlantedSpot spot)
        {
            // Spot still holds the previous model here, so Setup must have run first. The stage
            // change is appended only when the state differs.
            AbstractAction action = spot.State != Spot.State ? new Sequence(GetWaterSpotAction(Spot.WaterAmount, spot.WaterAmount), GetToStateAction(spot.State)) : GetWaterSpotAction(Spot.WaterAmount, spot.WaterAmount);
            // Spot is replaced only after the action is built, so the next call counts up from
            // this spot's amount.
            Spot = spot;
            return action;
        }

        public AbstractAction GetToStateAction(ChefGardenSpotState spotState, string statePrefix = "")
        {
            switch (spotState)
            {
                case ChefGardenSpotState.Sprouted:
                    return SpotStates.ChangeStateAndWait(statePrefix + "sprout");
                case ChefGardenSpotState.Grown:
                    return SpotStates.ChangeStateAndWait(statePrefix + "plant");
                default:
                    return new EmptyIntervalAction(0);
            }
        }

        public AbstractAction GetAppearAction()
        {
            return SpotStates.ChangeStateAndWait("appear");
        }

        public AbstractAction GetDisappearAction()
        {
            return SpotStates.ChangeStateAndWait("disappear");
        }

        public AbstractAction GetWaterToMaximumAmountAction()
        {
            // Counts from the current amount up to the seed's requirement, but leaves Spot
            // unchanged.
            return GetWaterSpotAction(Spot.WaterAmount, Spot.Seed.RequiredWaterAmount);
        }

        public void AddSeedView(IContentView view)
        {
            _seedViewPlaceholder.AddWithScaling(view, StretchMode.Normal);
        }

        public AbstractAction GetRemoveAction()
        {
            return SpotStates.ChangeStateAndWait("remove");
        }

        public Task WaitForWateringAnimationFinishedAsync()
        {
            return _waterAmountStates.WaitForStateAsync("anim_down");
        }

        private AbstractAction GetWaterSpotAction(int @from, int to)
        {
            if (@from >= to)
            {
                return new EmptyIntervalAction(0);
            }
            // Builds one step per added unit: from 2 to 5 gives Range(3, 3), that is, steps 3, 4
            // and 5 played one after another.
            return new Sequence(Enumerable.Range(@from + 1, to - @from).Select(GetIncrementWateringAmountAction).ToArray());
        }

        private AbstractAction GetIncrementWateringAmountAction(int i)
        {
            // Each step plays anim_up, writes its own captured number into the current text, then
            // plays anim_down, so the digit changes between the two animations.
            return new Sequence(
                _waterAmountStates.ChangeStateAndWait("anim_up"),
                new FuncAction(() => _currentAmountText.SetText(i.ToString())),
                _waterAmountStates.ChangeStateAndWait("anim_down"));
        }
    }
}
