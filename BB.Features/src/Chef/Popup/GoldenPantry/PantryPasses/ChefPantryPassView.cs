/*
 * Row view for a regular pantry pass in the tooltip table. SetData only passes the wrapped pass to
 * the base class Update and ignores the tag.
 */
using BB.Features.Chef.Popup.Pantry.PantryPasses;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.GoldenPantry.PantryPasses;

internal class ChefPantryPassView
  : ChefPantryPassViewBase
    , IDataView<ChefPantryPassViewModel>
    , IScrollItem
{
  public ChefPantryPassView(
    ContainerNode rootNode,
    IHierarchicContentManager contentManager )
    : base( rootNode, contentManager )
  {
  }

  public void SetData( ChefPantryPassViewModel model, int tag = 0 )
  {
    Update( model.PantryPass );
  }
}
