/*
 * Content view that is filled from a PiggyInfoModel through SetData.
 */
using BB.Features.Models.Piggy;
using BB.Assets;

namespace BB.Features.Piggy.Common.Views
{
    public interface IPiggyDataContentView : IContentView
    {
        void SetData(PiggyInfoModel data);
    }
}
