using BB.Assets;

namespace BB.Features.GemsCards
{
  /// <summary>
  /// Gems reward icon loaded from remote resources.
  /// </summary>
  public interface IGemsCardsRewardsView : IContentView
  {
  }
}
