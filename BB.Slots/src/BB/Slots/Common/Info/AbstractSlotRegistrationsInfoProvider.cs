/*
 * Collects everything a slot registers (framework and loose components, views, services and module
 * states) into registrars that subclasses fill through abstract Register and Configure hooks. The
 * constructor creates all six registrars and then runs the hooks in a fixed order: framework
 * components, then loose components, then views, then services. Composers add their framework
 * components between the subclass's register and configure steps, and configure services after the
 * subclass does. Modules are not handled in the constructor. A subclass calls RegisterModules,
 * which lets each module builder add states, components, views and services into the same
 * registrars that the public properties expose.
 */
using System;
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.StateMachine.Common;

namespace BB.Slots.Common.Info
{
    internal abstract class AbstractSlotRegistrationsInfoProvider
    {
        /// <summary>
        /// Returns the registrar's own list, so components added later, for example by
        /// RegisterModules, appear here and in SlotData.
        /// </summary>
        public IReadOnlyList<SlotComponentInfo> FrameworkComponentsInfo => _frameworkComponentsRegistrar.ComponentsInfo;
        public IReadOnlyList<SlotComponentInfo> LooseComponentsInfo => _looseComponentsRegistrar.ComponentsInfo;
        public IEnumerable<ViewRegistrationInfo> ViewsRegistrationInfo => _viewsRegistrar.ViewsRegistrations;
        public IEnumerable<ServiceRegistrationInfo> ServiceRegistrationInfo => _servicesRegistrar.Registrations;
        public IEnumerable<Type> StatesRegistrationInfo => _statesRegistrar.Registrations;

        /// <summary>
        /// Held only so it can be passed to each module builder when states are registered.
        /// </summary>
        private readonly ISlotStatesConfigurator _statesConfigurator;
        private readonly SlotComponentsRegistrar<FrameworkSlotComponentBase> _frameworkComponentsRegistrar;
        private readonly SlotComponentsRegistrar<LooseSlotComponentBase> _looseComponentsRegistrar;
        private readonly SlotViewsRegistrar _viewsRegistrar;
        private readonly SlotServiceRegistrar _servicesRegistrar;
        private readonly SlotModulesRegistrar _modulesRegistrar;
        private readonly SlotStatesRegistrar _statesRegistrar;

        protected AbstractSlotRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator, ISlotComponentRegistrarComposer[] composers)
        {
            _statesConfigurator = statesConfigurator;
            
            _frameworkComponentsRegistrar = new SlotComponentsRegistrar<FrameworkSlotComponentBase>();
            _looseComponentsRegistrar = new SlotComponentsRegistrar<LooseSlotComponentBase>();
            _viewsRegistrar = new SlotViewsRegistrar();
            _servicesRegistrar = new SlotServiceRegistrar();
            _modulesRegistrar = new SlotModulesRegistrar();
            _statesRegistrar = new SlotStatesRegistrar();

            // These abstract calls run inside the base constructor, before the body of a derived
            // constructor, so overrides must not depend on fields that body sets.
            RegisterFrameworkComponents(_frameworkComponentsRegistrar);
            // Composers run after the subclass's own registrations but before
            // ConfigureFrameworkComponents, so the configure step can Replace or Configure types
            // that composers added without the lookup throwing.
            foreach (var composer in composers) composer.RegisterFrameworkComponents(this, _frameworkComponentsRegistrar);
            ConfigureFrameworkComponents(_frameworkComponentsRegistrar);
            
            RegisterLooseComponents(_looseComponentsRegistrar);
            ConfigureLooseComponents(_looseComponentsRegistrar);
            
            RegisterSlotViews(_viewsRegistrar);
            ConfigureSlotViews(_viewsRegistrar);
            
            RegisterServices(_servicesRegistrar);
            ConfigureServices(_servicesRegistrar);
            // Composers configure services after the subclass has registered and configured its
            // own.
            foreach (var composer in composers) composer.ConfigureServices(this, _servicesRegistrar);
        }

        protected void RegisterModules()
        {
            RegisterModules(_modulesRegistrar);
            ConfigureModules(_modulesRegistrar);

            // In this first pass, every module adds its states and framework components before any
            // module adds loose components, views or services in the second pass.
            foreach (var builder in _modulesRegistrar.Modules)
            {
                builder.RegisterStates(_statesRegistrar, _statesConfigurator);
                builder.RegisterModuleComponent(_frameworkComponentsRegistrar);
                builder.RegisterFrameworkComponents(_frameworkComponentsRegistrar);
            }

            foreach (var builder in _modulesRegistrar.Modules)
            {
                builder.RegisterLooseComponents(_looseComponentsRegistrar);
                builder.RegisterViews(_viewsRegistrar);
                builder.RegisterServices(_servicesRegistrar);
            }
        }

        protected abstract void RegisterModules(SlotModulesRegistrar registrar);
        protected abstract void ConfigureModules(SlotModulesRegistrar registrar);
        protected abstract void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar);
        protected abstract void ConfigureFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar);
        protected abstract void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar);
        protected abstract void ConfigureLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar);
        protected abstract void RegisterSlotViews(SlotViewsRegistrar registrar);
        protected abstract void ConfigureSlotViews(SlotViewsRegistrar registrar);
        protected abstract void RegisterServices(SlotServiceRegistrar registrar);
        protected abstract void ConfigureServices(SlotServiceRegistrar registrar);
    }
}
