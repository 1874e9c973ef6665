using System;

namespace lornerex.NorvaBex.API.Interface
{
    /// <summary>
    /// The sources behind a row of the regulation report: the driver card in slot 1 or 2, manual entries in slot 1
    /// or 2, a vehicle unit of another vehicle or of the report's vehicle in slot 1 or 2, or none (missing).
    /// </summary>
    [Flags]
    public enum DriverRegulationFlags
    {
        None = 0,
        DriverCard1 = 1 << 0,
        DriverCard2 = 1 << 1,
        DriverManual1 = 1 << 2,
        DriverManual2 = 1 << 3,
        VehicleNonPart1 = 1 << 4,
        VehicleNonPart2 = 1 << 5,
        VehiclePart1 = 1 << 6,
        VehiclePart2 = 1 << 7,
        Missing = 1 << 8,
    }
}
