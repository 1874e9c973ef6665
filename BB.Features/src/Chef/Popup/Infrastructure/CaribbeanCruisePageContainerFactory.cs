/*
 * Adds one extra composition module to the chef popup's main page and garden page module lists.
 * Each module is appended after the modules the base factory supplies, so it comes last when the
 * sequence is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Popup.Garden.Composition;
using BB.Features.Chef.Popup.Main.Composition;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Infrastructure {
    internal class CaribbeanCruisePageContainerFactory : ChefPageContainerFactory {
        public CaribbeanCruisePageContainerFactory(IContainer container) : base(container) {
        }

        /// <summary>
        /// Append leaves the base sequence as it is and yields the extra module after the base
        /// modules.
        /// </summary>
        protected override IEnumerable<ICompositionModule> CreateMainPageModules() =>
            base.CreateMainPageModules().Append(new CaribbeanCruiseMainPageModule());

        protected override IEnumerable<ICompositionModule> CreateGardenPageModules() =>
            base.CreateGardenPageModules().Append(new CaribbeanCruiseGardenPageModule());
    }
}
