/*
 * A reward content view set up by chained WithSize and WithPath calls, each returning the view
 * interface.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Joker.Views.Reward
{
    interface IJokerRewardContainerView : IContentView
    {
        IJokerRewardContainerView WithSize(Size size);
        IJokerRewardContainerView WithPath(string path);
    }
}
