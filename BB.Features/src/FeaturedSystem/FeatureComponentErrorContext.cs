/*
 * Error-reporting context for the featured-system domain. It records a component's id and type
 * name and can be built from a component model or from its DTO.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem
{
    public class FeatureComponentErrorContext : ErrorContextBase
    {
        public ulong feature_component_id;
        public string feature_component_type;

        private FeatureComponentErrorContext(ulong componentId, string componentType)
        {
            feature_component_id = componentId;
            feature_component_type = componentType;
        }

        public override DomainCode DomainCode => DomainCode.FeaturedSystem;
        public override string DomainMessage => $"componentId:{feature_component_id}";

        public static FeatureComponentErrorContext CreateFromModel(ComponentModel model)
        {
            return new FeatureComponentErrorContext(model.ComponentId, model.Type.ToString());
        }

        public static FeatureComponentErrorContext CreateFromDto(ComponentDto dto)
        {
            // The DTO stores the type as a number. Casting it to ComponentType lets both factories
            // report the same name. A number with no enum member prints as the number itself.
            return new FeatureComponentErrorContext(
                dto.feature_component_id,
                ((ComponentType)(dto.feature_component_type_id)).ToString()
            );
        }
    }
}
