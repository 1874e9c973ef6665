/*
 * Declares one void Configure taking an IIslandView and an IslandModel.
 */
using BB.Assets;
using BB.Features.Facelift.World.Islands.Models;
using ContentSystem.Scenes;

namespace BB.App.Facelift.World.Islands.Views
{
    internal interface IIslandViewConfigurator
    {
        void Configure(IIslandView view, IslandModel model);
    }
}
