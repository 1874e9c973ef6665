/*
 * Declares a cancelable popup with a bool result and a write-only title. Its content is built as
 * sections that hold either one icon with one or two descriptions or a list of icons with a
 * preferred section type.
 */
using BB.Assets;
using BB.Controllers;
using System.Collections.Generic;

namespace BB.Features.Rewards.Views
{
    public interface ICollectRewardsPopup : IContentViewWithResult<bool>, ICancallable
    {
        string Title { set; }
        void CreateSingleIconSection(RewardsSectionType sectionType, IContentView icon, string firstDescription, string secondDescription = null);
        void CreateMultipleIconsSection(RewardsSectionType preferredSectionType, List<IContentView> icons);
    }
}
