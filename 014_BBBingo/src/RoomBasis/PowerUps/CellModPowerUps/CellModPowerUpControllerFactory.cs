using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Commands;

namespace BB.Bingo.RoomBasis.PowerUps.CellModPowerUps
{
    /// <summary>
    /// Holds a controller creation command but defines no members of its own.
    /// </summary>
    internal class CellModPowerUpControllerFactory : IPowerUpControllerFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public CellModPowerUpControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }
    }
}
