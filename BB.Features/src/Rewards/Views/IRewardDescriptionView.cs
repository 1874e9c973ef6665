/*
 * Declares a content view that shows an icon at a given size with two write-only description
 * texts.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Rewards.Views
{
    public interface IRewardDescriptionView : IContentView
    {
        void SetIcon(IContentView icon, Size size);
        string FirstDescription { set; }
        string SecondDescription { set; }
    }
}
