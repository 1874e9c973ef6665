/*
 * Tutorial fade in and fade out, each offered as an awaitable call and a synchronous call; the
 * defaults are a fade amount of 0.8 and a duration of 500.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface ITutorialFadeAnimator : IDisposable
    {
        Task FadeInAsync(float toFadeAmount = 0.8f, float duration = 500f);

        void FadeIn(float toFadeAmount = 0.8f, float duration = 500f);

        Task FadeOutAsync(float duration = 500f);

        void FadeOut(float duration = 500f);
    }
}
