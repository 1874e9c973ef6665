/*
 * Wonderland version of the chef page container factory. For the garden page, the main page and
 * the ingredient info popup, it appends one Wonderland module after the base modules.
 */
using BB.Features.Chef.Popup.Composition.Common;
using BB.Features.Chef.Popup.Garden.Composition;
using BB.Features.Chef.Popup.Main.Composition;
using BB.Features.Composition.Infra;
using Ioc;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal class WonderlandPageContainerFactory : ChefPageContainerFactory
    {
        public WonderlandPageContainerFactory(IContainer container) : base(container) { }

        /// <summary>
        /// Added at the end, after every base garden module.
        /// </summary>
        protected override IEnumerable<ICompositionModule> CreateGardenPageModules() =>
            base.CreateGardenPageModules().Append(new WonderlandGardenPageModule());

        protected override IEnumerable<ICompositionModule> CreateIngredientInfoPopupModules() =>
            base.CreateIngredientInfoPopupModules().Append(new WonderlandIngredientInfoPopupModule());

        protected override IEnumerable<ICompositionModule> CreateMainPageModules() =>
            base.CreateMainPageModules().Append(new WonderlandMainPageModule());
    }
}
