/*
 * Contract with two synchronous calls, Lock and Unlock, for kitchen input.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.Actors
{
    internal interface IChefKitchenInputLocker
    {
        public void Lock();
        public void Unlock();
    }
}
