/*
 * Login screen with four click events and two methods that add login options.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Login.Views.Login
{
    public interface ILoginView : IContentView
    {
        event Action GuestClicked;
        event Action FacebookClicked;
        event Action OneConnectClicked;
        event Action ConnectClicked;

        /// <summary>
        /// WithOneConnect and WithConnectSubmenu take no arguments and return nothing.
        /// </summary>
        void WithOneConnect();
        void WithConnectSubmenu();
    }
}
