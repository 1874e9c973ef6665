/*
 * Builds page containers for the foodie variant, whose main page gets only ChefMainPageModule; the
 * base module list is replaced, not extended.
 */
using System.Collections.Generic;
using BB.Features.Chef.Popup.FoodieMain.Composition;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Chef.Popup.Infrastructure
{
internal class FoodiePageContainerFactory: ChefPageContainerFactory
{
    public FoodiePageContainerFactory(IContainer container)
        : base(container)
    {
    }

    protected override IEnumerable<ICompositionModule> CreateMainPageModules()
    {
      yield return new ChefMainPageModule();
    }
}
}
