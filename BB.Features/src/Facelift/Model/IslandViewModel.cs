/*
 * Wraps an IslandModel, reading Index from it and adding mutable lock and bridge-lowered flags
 * that the model does not carry.
 */
using BB.Features.Facelift.World.Islands.Models;

namespace BB.Features.Facelift.Model
{
    public sealed class IslandViewModel
    {
        public readonly IslandModel Model;

        public IslandViewModel(IslandModel model)
        {
            Model = model;
        }

        public int Index => Model.Index;

        public bool IsLocked { get; set; }
        public bool IsBridgeLowered { get; set; }
    }
}
