/*
 * Creates Blast reward views from BlastOptions at a given size, with a separate daub variant
 * through CreateDaub.
 */
using BB.Assets;
using BB.Features.Rewards;
using Monosyne;

namespace BB.Features.Blast.Common.Factories
{
    public interface IBlastRewardViewFactory
    {
        IContentView Create(BlastOptions options, Size size);
        IContentView CreateDaub(BlastOptions options, Size size);
    }
}
