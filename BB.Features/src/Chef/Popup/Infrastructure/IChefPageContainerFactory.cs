/*
 * Creates an IoC container for a given chef page.
 */
using BB.Features.Chef.Popup.Common;
using Ioc;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefPageContainerFactory
    {
        IContainer Create(ChefPage page);
    }
}
