/*
 * Shows the description of one CollectionItem and returns a Task the caller can await.
 */
using System.Threading.Tasks;
using BB.Features.Models.Collections;

namespace BB.Slots.Common.Ui
{
    public interface ICollectionDescriptionFactory
    {
        Task ShowCollectionDescriptionAsync(CollectionItem collectionItem);
    }
}
