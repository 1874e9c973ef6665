/*
 * Shell of the ingredient info popup. The constructor finds the content placeholder, the title
 * text and the popup state holder, and hands the close button to the base popup. Setup inserts the
 * content view and sets the title. ShowAsync and HideAsync return tasks from the popup state
 * transition, so callers can await the animation.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.Bsn.IngredientInfoPopup
{
  internal class ChefNfcIngredientInfoPopup : Popup<Unit>, IChefNfcIngredientInfoPopup
  {
    private readonly ContainerNode _contentPlaceholder;
    private readonly AbstractTextRendererNode _titleText;
    private readonly IControlComponentHolder _popupStates;

    public ChefNfcIngredientInfoPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) 
      : base(rootNode, contentManager)
    {
      _contentPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("content_plc");
      _titleText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_title");
      _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");

      HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
    }

    public void Setup(IChefNfcIngredientInfoContentView contentView, ChefIngredientPopupViewModel ingredient)
    {
      _contentPlaceholder.AddChild(contentView);
      // The title shows the name unchanged, while the content view shows it uppercased.
      _titleText.SetText(ingredient.Name);
    }

    public Task ShowAsync()
    {
      return _popupStates.ToStateAsync("show");
    }

    public Task HideAsync()
    {
      return _popupStates.ToStateAsync("hide");
    }
  }
}
