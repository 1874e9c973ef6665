/*
 * Declares a disposable section of a rewards layout. It has a content node and a height,
 * preferred, small and big icon sizes, a setting for icons per row at a given size, a description
 * view and sized content adding.
 */
using System;
using Monosyne;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Features.Rewards.Views
{
    public interface IRewardsSection : IDisposable
    {
        float Height { get; }
        ContainerNode Content { get; }
        Size PrefferedIconSize { get; }
        Size SmallIconSize { get; }
        Size BigIconSize { get; }
        void SetIconsPerRowcount(int count, Size size);
        IRewardDescriptionView GetDescriptionView();
        void AddContent(IContentView contentView, Size size);
    }
}
