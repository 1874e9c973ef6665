/*
 * Switches between three synchronous layer orders: default, cooking and header on top.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.Actors
{
    internal interface IChefLayerOrderAnimator
    {
        void SetDefaultLayerOrder();
        void SetCookingLayerOrder();
        void SetHeaderOnTopLayerOrder();
    }
}
