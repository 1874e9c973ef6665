/*
 * Holds whether the elite wheel is unlocked, starting from the status given to Initialize.
 */
namespace BB.Features.BlitzyFortune.Common
{
    internal interface IBlitzyFortuneEliteStateHolder
    {
        bool IsEliteWheelUnlocked { get; }
        void Initialize(bool initialEliteStatus);
    }
}
