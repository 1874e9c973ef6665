/*
 * Context carrying an OpenBlitzyFortuneModel: Initialize takes one, and OpenState returns one.
 */
using BB.Features.BlitzyFortune.Communication.Model;

namespace BB.Features.BlitzyFortune.Common
{
    internal interface IBlitzyFortuneContext
    {
        OpenBlitzyFortuneModel OpenState { get; }

        void Initialize(OpenBlitzyFortuneModel openState);
    }
}
