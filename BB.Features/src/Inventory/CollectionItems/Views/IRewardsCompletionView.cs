/*
 * A content view with paired show and hide calls for a date and a count badge.
 */
using System;
using BB.Assets;

namespace BB.Features.Inventory.CollectionItems.Views
{
    public interface IRewardsCompletionView : IContentView
    {
        void ShowDate(DateTime date);
        void HideDate();
        void ShowBadge(int times);
        void HideBadge();
    }
}
