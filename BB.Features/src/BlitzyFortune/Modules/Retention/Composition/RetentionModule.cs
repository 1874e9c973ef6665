/*
 * Registers the retention converter and controller in the container, then lets each nested
 * composition module from RetentionModules register its own services into the same builder, so
 * this module is the single entry point for the retention feature.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BB.Features.Composition.Infra;
using Ioc;
using BB.Features.BlitzyFortune.Modules.Retention.Controllers;
using BB.Features.BlitzyFortune.Modules.Retention.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules;
using BB.Utils;

namespace BB.Features.BlitzyFortune.Modules.Retention.Composition
{
    [UsedImplicitly]
    internal class RetentionModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IRetentionConverter, RetentionConverter>();
            
            container.RegisterController<RetentionController>();

            // Every nested module receives the same builder, so their registrations add to the
            // ones made above.
            IEnumerable<ICompositionModule> modules = new RetentionModules().Modules;
            modules.ForEach(m => m.Load(container));
        }
    }
}
