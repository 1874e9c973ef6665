/*
 * Creates the tiers-map mid-tier gift view and its tooltip from object files under the chef's
 * tiers folder, using the session id captured at construction.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward;

namespace BB.Features.Chef.Popup.Infrastructure
{
internal class ChefPopupUiFactory : IChefPopupUiFactory
{
    public ChefPopupUiFactory(ChefSession session, IUiFactory uiFactory)
    {
      _chefId = session.Id;
      _uiFactory = uiFactory;
    }
    
    public IChefTiersMapMidTierGiftView CreateMidTierGiftView()
    {
      return _uiFactory.Create<IChefTiersMapMidTierGiftView>(GetPath("dynamic/features/chef/restaurants/{0}/meta/tiers") + "/gift_progress.object", true);
    }
    
    public IChefTiersMapMidTierGiftTooltip CreateMidTierGiftTooltip()
    {
      return _uiFactory.Create<IChefTiersMapMidTierGiftTooltip>(GetPath("dynamic/features/chef/restaurants/{0}/meta/tiers") + "/tooltip_gift.object", true);
    }
    
    /// <summary>
    /// Inserts the chef id at {0}. With id 7, the gift view path becomes
    /// dynamic/features/chef/restaurants/7/meta/tiers/gift_progress.object.
    /// </summary>
    private string GetPath(string path)
    {
      return string.Format(path, _chefId);
    }
 
    private readonly int _chefId;
    private readonly IUiFactory _uiFactory;
}
}
