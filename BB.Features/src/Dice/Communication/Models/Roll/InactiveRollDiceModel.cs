/*
 * A roll result with Active false and no roll data; only the feature list is supplied.
 */
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Dice.Communication.Models.Roll
{
    internal class InactiveRollDiceModel : RollDiceModel
    {
        /// <summary>
        /// Steps and WidgetDataModel are null here, so any reader must check Active before touching
        /// them; the controller's roll loop does this.
        /// </summary>
        public InactiveRollDiceModel(FeatureModel[] features) : base(0, false, 0, null, null, false, features)
        {
        }
    }
}
