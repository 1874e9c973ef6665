/*
 * Creates a stars progress view from StarsProgressInfo.
 */
using BB.Features.Stars.Models;
using BB.Features.Stars.Views;

namespace BB.Features.Stars
{
    public interface IStarsProgressViewFactory
    {
        IStarsProgressView Create(StarsProgressInfo info);
    }
}
