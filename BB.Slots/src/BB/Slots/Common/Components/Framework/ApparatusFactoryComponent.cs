/*
 * Builds reel apparatus objects from a machine's ApparatusModel. CreateApparatus turns the model
 * into ApparatusParams through the overridable CreateParams, then hands them to the injected
 * internal factory, which does the actual construction.
 */
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Components.Framework
{
    internal class ApparatusFactoryComponent : FrameworkSlotComponentBase, IApparatusFactory
    {
        
        private readonly IInternalApparatusFactory _internalApparatusFactory;

        public ApparatusFactoryComponent(
            IInternalApparatusFactory internalApparatusFactory)
        {
            _internalApparatusFactory = internalApparatusFactory;
        }

        public virtual IApparatus CreateApparatus(ApparatusModel model)
        {
            var apparatusParams = CreateParams(model);
            return _internalApparatusFactory.Create(apparatusParams);
        }

        /// <summary>
        /// Subclasses can override this to supply other params. The base version pairs the model
        /// with a new DefaultSymbolNameConvention on every call.
        /// </summary>
        protected virtual ApparatusParams CreateParams(ApparatusModel model)
        {
            return new ApparatusParams
            {
                Model = model,
                Convention = new DefaultSymbolNameConvention()
            };
        }
    }
}
