/*
 * Describes the chef destination to open: a link kind, chef id and optional dish, category,
 * functionality and tab targets.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Utils;

namespace BB.Features.Chef.Popup
{
  public class ChefLinkAction
  {
    public readonly ChefLink Link;
    public readonly int ChefId;
    public readonly int DishId;
    public readonly int CategoryId;
    public readonly FunctionalityType Functionality;
    public readonly ChefLeaderBoardTabType LeaderBoardTab;
    public readonly BannersPanelTabType FeatureAreaTabType;

    /// <summary>
    /// Only the link and chef id are required. The dish and category ids default to -1, and the
    /// remaining targets default to Default or Unknown.
    /// </summary>
    public ChefLinkAction(
      ChefLink chefLink,
      int chefId,
      int dishId = -1,
      int categoryId = -1,
      FunctionalityType functionality = FunctionalityType.Default,
      ChefLeaderBoardTabType leaderBoardTab = ChefLeaderBoardTabType.Unknown,
      BannersPanelTabType featureAreaTabType = BannersPanelTabType.Unknown)
    {
      this.Link = chefLink;
      this.ChefId = chefId;
      this.DishId = dishId;
      this.CategoryId = categoryId;
      this.Functionality = functionality;
      this.LeaderBoardTab = leaderBoardTab;
      this.FeatureAreaTabType = featureAreaTabType;
    }

    /// <summary>
    /// The text is built by reflection-style auto description of this instance's fields, so new
    /// fields appear in it automatically.
    /// </summary>
    public override string ToString() => new ClassDescriptionBuilder().AutoDescribe((object) this).Build();
  }
}
