/*
 * Declares how a collection pass item is built from its model.
 */
using BB.Features.CollectionPass.Common.Models;

namespace BB.Features.CollectionPass.Common
{
    public interface ICollectionPassFactory
    {
        CollectionPassItem CreatePass(CollectionPassModel passModel);
    }
}
