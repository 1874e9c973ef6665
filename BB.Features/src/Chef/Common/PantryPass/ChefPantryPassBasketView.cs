/*
 * Wraps the pantry pass basket node and drives its animation states. The constructor looks up the
 * basket state holder, the node ingredients fly to and the length of the fly state. Each async
 * method switches the holder to a named state and returns the task the holder gives for it.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Chef.Common.PantryPass;

internal class ChefPantryPassBasketView : UiControl
{
    private const string FlyAnimationName = "fly";

    private readonly IControlComponentHolder _basketStates;
    public readonly ContainerNode FlyToPlaceholder;
    public readonly float FlyAnimationDuration;

    public ChefPantryPassBasketView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
    {
        _basketStates = rootNode.FindById<IControlComponentHolder>("checkout_basket");
        // The duration is read once here from the fly state, so it is available to callers without
        // running FlyAsync.
        FlyAnimationDuration = _basketStates.FindStateDuration(FlyAnimationName);
        FlyToPlaceholder = rootNode.FindById<ContainerNode>("ingr_fly_to");
    }

    public Task ShowAsync()
    {
        return _basketStates.ToStateAsync("show");
    }

    public Task CheckoutAsync()
    {
        // The checkout state is entered without awaiting it; the returned task is the wait for
        // in_center_static, so callers resume at that state instead of when the checkout switch
        // itself finishes.
        _basketStates.ToState("checkout");
        return _basketStates.WaitForStateAsync("in_center_static");
    }

    public Task HideAsync()
    {
        return _basketStates.ToStateAsync("change_pick");
    }

    public Task FlyAsync()
    {
        return _basketStates.ToStateAsync(FlyAnimationName);
    }

    public void SetPosition(Monosyne.Vector2D position)
    {
        // Moves the whole basket content by setting its transform position directly, without any
        // state change.
        Content.TransformModel.Position = position;
    }
}
