/*
 * Shows or hides the character through the "special_dish_state" states. _isCharacterVisible makes
 * repeated calls with the same request do nothing, and since it starts false, a HideCharacter
 * before any ShowCharacter does nothing.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
  internal class ChefMenuCharacterComponent : IChefMenuCharacterComponent
  {
    private readonly IControlComponentHolder _characterStates;
    private bool _isCharacterVisible;

    public ChefMenuCharacterComponent(ContainerNode rootNode)
    {
      _characterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("special_dish_state");
    }

    public void ShowCharacter()
    {
      if (!_isCharacterVisible)
      {
        _isCharacterVisible = true;
        _characterStates.ToState("show");
      }
    }

    public void HideCharacter()
    {
      if (_isCharacterVisible)
      {
        _isCharacterVisible = false;
        _characterStates.ToState("hide");
      }
    }
  }
}
