/*
 * Carries an island view together with the island model it was built for, as an event that
 * IslandsViewController.HandleEvent handles by configuring and placing that view.
 */
using BB.App.Facelift.World.Islands.Views;
using BB.Controllers;
using BB.Features.Facelift.World.Islands.Models;

namespace BB.App.Facelift.World.Islands
{
    internal class IslandViewCreatedEvent : IEvent
    {
        public readonly IIslandView View;
        public readonly IslandModel Model;

        public IslandViewCreatedEvent(IIslandView view, IslandModel model)
        {
            View = view;
            Model = model;
        }
    }
}
