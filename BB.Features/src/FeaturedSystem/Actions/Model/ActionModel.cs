/*
 * Serves as the base action record: an immutable action type plus a settable owning component,
 * which the factory assigns after construction.
 */
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class ActionModel
    {
        public readonly ActionType Type;
        
        public ActionModel(ActionType type)
        {
            Type = type;
        }

        /// <summary>
        /// Shared single instance with the Undefined type.
        /// </summary>
        public static readonly ActionModel Empty = new ActionModel(ActionType.Undefined);

        public ComponentModel ComponentModel { get; set; }

        public string GetActionDetails()
        {
            // With no component assigned, the feature_id part is left empty.
            return $"feature_id:{ComponentModel?.FeatureId}; type:{Type}";
        }

        public override string ToString()
        {
            return $"{nameof(Type)}: {Type}";
        }
    }
}
