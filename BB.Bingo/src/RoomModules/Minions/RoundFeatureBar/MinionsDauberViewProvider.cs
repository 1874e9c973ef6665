/*
 * Loads custom dauber views through the inventory view provider base, pointed at the custom dauber
 * view path that the minions path resolver gives.
 */
using BB.Bingo.RoomModules.Minions.Common;
using BB.Features.Inventory;
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Features.Resources;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar {
    internal class MinionsDauberViewProvider : InventoryViewProviderBase<ICustomDauberView> {
        public MinionsDauberViewProvider(ICreateResourceCommand createResourceCommand, IMinionsPathResolver pathResolver):base(createResourceCommand, pathResolver.ResolveCustomDauberViewPath()) {
        }
    }
}
