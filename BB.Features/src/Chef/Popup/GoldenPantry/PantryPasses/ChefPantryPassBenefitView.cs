/*
 * Row view for the benefit pass: it fills the shared pass layout through the base class, then
 * turns on the tier background and selects a tier-type state.
 */
using BB.Features.Chef.Popup.Pantry.PantryPasses;
using BB.UI.ModelView;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.GoldenPantry.PantryPasses;

internal class ChefPantryPassBenefitView
  : ChefPantryPassViewBase
    , IDataView<ChefPantryPassBenefitViewModel>
    , IScrollItem
{
  private readonly IControlComponentHolder _tierBackgroundStates;
  private readonly IControlComponentHolder _tierTypeStates;

  public ChefPantryPassBenefitView(
    ContainerNode rootNode,
    IHierarchicContentManager contentManager )
    : base( rootNode, contentManager )
  {
    _tierBackgroundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>( "tier_bg" );
    _tierTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>( "tier_type" );
  }

  public void SetData( ChefPantryPassBenefitViewModel model, int tag = 0 )
  {
    Update( model.PantryPass );

    _tierBackgroundStates.ToState( "on" );
    // The state name is built from the tier id, so TierId 2 gives "type_2". The tag argument is
    // unused.
    _tierTypeStates.ToState( $"type_{model.PantryPass.TierId}" );
  }
}
