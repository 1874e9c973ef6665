/*
 * City view with a click event and an unlock call.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Map.Views
{
    public interface ICityView : IContentView
    {
        event Action Clicked;

        void Unlock();
    }
}
