/*
 * Creates a content view for a ScratchCardsOptions value at a given Size.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.Features.Rewards;
using Monosyne;
using Monosyne.IoC;
using MonosyneExtension.Components;

namespace BB.Features.ScratchCards.Infrastructure;

public interface IScratchCardsRewardViewFactory
{
    IContentView Create(ScratchCardsOptions options, Size size);
}
