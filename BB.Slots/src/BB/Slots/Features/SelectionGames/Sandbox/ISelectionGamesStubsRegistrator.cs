/*
 * Pairs a provider of stub pick-game data for each mini-game index with a registrator that adds
 * stubs to an Ioc ContainerBuilder.
 */
using BB.Slots.Features.PickGames.Common;
using Ioc;

namespace BB.Slots.Features.SelectionGames.Sandbox
{
    internal interface ISelectionGamesStubDataProvider
    {
        PickGameData GetData(int miniGameIndex);
    }
    internal interface ISelectionGamesStubsRegistrator
    {
        void RegisterStubs(int minigameIndex, ContainerBuilder builder);
    }
}
