/*
 * Shows a reward inside an animated frame. Cover places the given node under the object_ph
 * render-states node, and the show, hide, static and empty calls switch the reward_anim control's
 * state. The async variants return the transition task, and the others switch immediately.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
  internal class DaubOMeterRewardAnimationView : UiControl, IDaubOMeterRewardAnimationView
  {
    private readonly IControlComponentHolder _rewardAnimStates;
    private readonly RenderStatesNode _objectPh;


    public DaubOMeterRewardAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
    {
      // Found as a ControlNode but used only through its state-holder interface.
      _rewardAnimStates = _rootNode.FindById<ControlNode>("reward_anim");
      _objectPh         = _rootNode.FindById<RenderStatesNode>("object_ph");
    }

    /// <summary>
    /// Adds the node as a child of the placeholder; this method does not remove existing children
    /// first.
    /// </summary>
    public void Cover(AbstractNode node)
    {
      _objectPh.AddChild(node);
    }

    public Task ShowAsync()
    {
      return _rewardAnimStates.ToStateAsync("show");
    }

    public Task HideAsync()
    {
      return _rewardAnimStates.ToStateAsync("hide");
    }

    public void Show()
    {
      _rewardAnimStates.ToState("show");
    }

    public void ShowStatic()
    {
      _rewardAnimStates.ToState("static");
    }

    public void ShowEmpty() 
    {
      _rewardAnimStates.ToState("empty");
    }

    public void Hide()
    {
      _rewardAnimStates.ToState("hide");
    }
  }
}
