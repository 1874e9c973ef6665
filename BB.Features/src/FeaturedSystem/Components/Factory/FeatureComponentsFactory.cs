/*
 * Turns a feature's component DTOs into a tree of component models. Each DTO is first checked for
 * visibility, then passed to the first registered factory whose SupportedComponent matches its
 * type. Its sub components are then built recursively with the new model as parent. Missing data,
 * a ComponentException from a factory, or no matching factory are reported through the error
 * handler, and the component is dropped. For the types in ThrowableComponentTypes, missing data or
 * a factory failure throws instead.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;
using ErrorReporter = BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.ErrorHandling;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class FeatureComponentsFactory : IFeatureComponentsFactory
    {
        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeatureComponentsFactory));

        /// <summary>
        /// An exception is thrown if the factory gets an error about creating any of the elements from the list:
        /// There's no factory that can create the component from DTO
        /// There's error while trying to create the component
        /// </summary>
        private static readonly ComponentType[] ThrowableComponentTypes =
        {
            ComponentType.Button,
            ComponentType.AlertSpot,
            ComponentType.PurchaseProduct,
            ComponentType.IacPurchaseProduct,
            ComponentType.Form
        };

        /// <summary>
        /// Some components are not be displayable to user and will break case if `forced_visibility= 0`
        /// </summary>
        private static readonly int[] NotDisplayableComponents =
        {
            14
        };

        /// <summary>
        /// Scanned in array order, and the first factory whose type matches is used, so the order
        /// matters if two factories claim the same type.
        /// </summary>
        private readonly IComponentFactory[] _componentFactories;
        private readonly ErrorHandling.IErrorHandler _errorHandler;

        public FeatureComponentsFactory(IComponentFactory[] componentFactories, ErrorHandling.IErrorHandler errorHandler)
        {
            _componentFactories = componentFactories;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Top-level components have no parent, and the array length only sizes the result list.
        /// </summary>
        public ComponentModel[] Create(ComponentDto[] components, ulong featureId)
        {
            return CreateComponents(components, components.Length, null, featureId);
        }

        private ComponentModel[] CreateComponents(
            IEnumerable<ComponentDto> components, int maxComponents, ComponentModel parent, ulong featureId)
        {
            // maxComponents is only a capacity hint; fewer models come back when components are
            // filtered out or fail.
            var models = new List<ComponentModel>(maxComponents);

            foreach (ComponentDto component in components)
            {
                // The && short-circuits, so a component that fails validation is never built,
                // traced or reported as invalid.
                if (ValidateComponent(component, featureId) &&
                    TryCreateComponent(component, parent, featureId, out ComponentModel model))
                {
                    models.Add(model);
                }
            }

            return models.ToArray();
        }

        /// <summary>
        /// Types listed in NotDisplayableComponents are always kept, and a forced_visible of 0 on
        /// them is only reported. Any other type is kept unless forced_visible equals 0, and a null
        /// value compares unequal to 0, so it is kept. For example, type 14 with forced_visible 0
        /// is reported and kept, while type 3 with 0 is skipped silently.
        /// </summary>
        private bool ValidateComponent(ComponentDto componentDto, ulong featureId)
        {
            if (componentDto.feature_component_type_id.In(NotDisplayableComponents))
            {
                if (componentDto.forced_visible == 0)
                {
                    var componentType = (ComponentType)componentDto.feature_component_type_id;

                    var description =
                        $"Not displayed component[{componentDto.feature_component_id}] type[{componentType}] has forced_visible == 0! FeatureId[{featureId}]";

                    _errorHandler.Handle(new ErrorReporter.ReportableError(Errors.FeaturedSystemNotDisplayedComponentHasForcedVisibleComponentError, description)
                    {
                        ErrorContext = FeatureComponentErrorContext.CreateFromDto(componentDto),
                        DomainMessage = description
                    });
                }

                return true;
            }

            return componentDto.forced_visible != 0;
        }

        private bool TryCreateComponent(ComponentDto component, ComponentModel parent, ulong featureId,
            out ComponentModel model)
        {
            var type = (ComponentType)component.feature_component_type_id;
            ulong componentId = component.feature_component_id;
            Log.TraceFormat("Creating component of type {0} with id {1} for feature with id {2}.", type, componentId, featureId);

            // Data is checked before dispatch because CreateSubComponents and several factories
            // dereference component.data directly.
            if (component.data == null)
            {
                var description = $"Component[{component.feature_component_id}] of type[{type}] has no data! FeatureId[{featureId}]";

                _errorHandler.Handle(new ErrorReporter.ReportableError(Errors.FeaturedSystemInvalidComponentError, description)
                {
                    ErrorContext = FeatureComponentErrorContext.CreateFromDto(component),
                    DomainMessage = description
                });

                if (type.In(ThrowableComponentTypes))
                {
                    throw new InvalidComponentException(type, description);
                }

                model = null;
                return false;
            }

            // model stays null when no factory type matches, and that null drives the
            // not-supported report below.
            model = null;

            foreach (IComponentFactory factory in _componentFactories)
            {
                if (type != factory.SupportedComponent)
                {
                    continue;
                }

                try
                {
                    model = factory.CreateComponent(component, parent, featureId);

                    // A null forced_visible becomes -1 before the cast; any other value is cast to
                    // the enum unchanged.
                    model.OverriddenVisibilityState = (OverriddenVisibilityState)(component.forced_visible ?? -1);

                    // The model is passed as the parent, so it must already carry its FeatureId.
                    // Children go through CreateComponents, so they are validated and can fail in
                    // the same ways.
                    model.SubComponents = CreateSubComponents(component, model);
                }
                catch (ComponentException ex)
                {
                    // Only ComponentException is caught here; any other exception from a factory
                    // or from the nested sub-component build propagates unchanged.
                    var description = $"Failed to create component[{component.feature_component_id}] of type[{type}] due to: {ex.Message}. FeatureId[{featureId}]";

                    _errorHandler.Handle(new ErrorReporter.ReportableError(Errors.FeaturedSystemInvalidComponentError, description)
                    {
                        ErrorContext = FeatureComponentErrorContext.CreateFromDto(component),
                        DomainMessage = description
                    });

                    if (type.In(ThrowableComponentTypes))
                    {
                        // A ComponentException rethrown for a child lands in its parent's catch
                        // block here. The parent is then reported too, and the exception escapes
                        // further only if the parent's type is also throwable.
                        throw;
                    }

                    // model may already hold a partly built component at this point, but the
                    // caller ignores it because the result is false.
                    return false;
                }

                // Stops at the first matching factory even on success, so later factories for the
                // same type never run.
                break;
            }

            // A null model here means no factory type matched. Unsupported types are only
            // reported, never thrown, even when the type is in ThrowableComponentTypes.
            if (model == null)
            {
                var description = $"ComponentType[{type}] is not supported. FeatureId[{featureId}]";

                _errorHandler.Handle(new ErrorReporter.ReportableError(Errors.FeaturedSystemNotSupportedComponentError, description)
                {
                    ErrorContext = FeatureComponentErrorContext.CreateFromDto(component),
                    DomainMessage = description
                });
            }

            return model != null;
        }

        /// <summary>
        /// Builds the children of a freshly created model, passing that model as parent and reusing
        /// its FeatureId.
        /// </summary>
        private ComponentModel[] CreateSubComponents(ComponentDto component, ComponentModel parent)
        {
            ComponentDataDto data = component.data;

            if (data.sub_components.IsNullOrEmpty())
            {
                Log.Debug($"Component[{component.feature_component_id}] has no subcomponents");

                return new ComponentModel[0];
            }

            // Skips children whose type id equals the parent's, except type id 8, which is always
            // kept. For example, under a type-3 parent, a type-3 child is skipped while type-8 and
            // type-5 children are built.
            IEnumerable<ComponentDto> subComponents = data.sub_components
                .Where(c => c.feature_component_type_id == 8 ||
                            c.feature_component_type_id != component.feature_component_type_id);

            // The unfiltered length serves only as the list capacity.
            return CreateComponents(subComponents, data.sub_components.Length, parent, parent.FeatureId);
        }
    }
}
