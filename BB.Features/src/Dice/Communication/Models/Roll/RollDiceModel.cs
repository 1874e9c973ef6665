/*
 * Holds the result of one roll as immutable fields: the rolled value, the remaining rolls, the
 * ordered steps, the widget data and any features to trigger afterwards.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Dice.Communication.Models.Roll
{
    public class RollDiceModel
    {
        public readonly int RollResult;
        public readonly bool IsOutOfRolls;
        public readonly int Rolls;
        public readonly IReadOnlyList<StepModel> Steps;
        /// <summary>
        /// Defaults to true; when false, the controller only triggers Features and then ends.
        /// </summary>
        public readonly bool Active;
        /// <summary>
        /// Defaults to null when not given, so consumers must allow for a missing list.
        /// </summary>
        public readonly FeatureModel[] Features;
        public readonly DiceWidgetDataModel WidgetDataModel;

        public RollDiceModel(
            int rollResult,
            bool isOutOfRolls,
            int rolls,
            IReadOnlyList<StepModel> steps,
            DiceWidgetDataModel widgetDataModel,
            bool active = true,
            FeatureModel[] features = null)
        {
            RollResult = rollResult;
            IsOutOfRolls = isOutOfRolls;
            Rolls = rolls;
            Steps = steps;
            WidgetDataModel = widgetDataModel;
            Active = active;
            Features = features;
        }
    }
}
