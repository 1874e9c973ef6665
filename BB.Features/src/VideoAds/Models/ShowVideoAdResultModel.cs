/*
 * Immutable result of showing a video ad: whether viewing completed.
 */
#nullable enable
namespace BB.Features.VideoAds.Models
{
    public class ShowVideoAdResultModel
    {
        public readonly bool Completed;

        public ShowVideoAdResultModel(bool completed)
        {
            Completed = completed;
        }
    }
}
