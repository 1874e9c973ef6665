/*
 * View contract for an island. CityClicked passes the island view, an integer and a 2D vector, and
 * clouds views can be attached or detached.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.App.Facelift.World.View
{
    public interface IIslandView : IContentView, IDisposableOwner
    {
        event Action<IIslandView, Int32, Vector2D> CityClicked;

        void AddClouds(ICloudsView clouds);
        void RemoveClouds(ICloudsView clouds);
    }
}
