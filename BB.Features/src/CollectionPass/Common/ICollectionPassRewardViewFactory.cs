/*
 * Declares a factory of the collection pass reward view at a given size.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.CollectionPass.Common
{
    public interface ICollectionPassRewardViewFactory
    {
        IContentView CreateCollectionPassRewardView(Size size);
    }
}
