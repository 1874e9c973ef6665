/*
 * Builds page containers for the sweet shop variant by appending a sweet-shop module after the
 * base modules for the main page and for the garden page.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Popup.Garden.Composition;
using BB.Features.Chef.Popup.Main.Composition;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Infrastructure
{
internal class SweetShopPageContainerFactory : ChefPageContainerFactory
{
    public SweetShopPageContainerFactory(IContainer container)
        : base(container)
    {
    }
    
    protected override IEnumerable<ICompositionModule> CreateMainPageModules()
    {
      // The base modules keep their order ahead of the sweet-shop module.
      return base.CreateMainPageModules().Append(new SweetShopMainPageModule());
    }
    
    protected override IEnumerable<ICompositionModule> CreateGardenPageModules()
    {
      return base.CreateGardenPageModules().Append(new SweetShopGardenPageModule());
    }
}
}
