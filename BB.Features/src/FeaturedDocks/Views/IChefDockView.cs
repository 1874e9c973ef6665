/*
 * Chef dock view updated from an Item. It raises events when its countdown stops and when mission
 * progression is shown.
 */
namespace BB.Features.FeaturedDocks.Views
{
    using BB.Assets;
    using Models;
    using System;

    public interface IChefDockView : IContentView
    {
        event Action CountdownStopped;

        event Action MissionProgressionShown;

        void Update(Item item);
    }
}
