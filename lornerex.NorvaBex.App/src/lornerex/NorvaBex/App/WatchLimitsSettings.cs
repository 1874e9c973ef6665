/*
 * An application-wide settings object of day thresholds, each with a default, registered under one
 * key through Descriptor.
 */
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;
using System.Text.Json.Serialization;
using a;

namespace lornerex.NorvaBex.App;

internal class WatchLimitsSettings
{
    public static readonly Setting<WatchLimitsSettings> Descriptor = new Setting<WatchLimitsSettings>(nj.쯛쯗(), SettingScope.Application);

    public int CardDownloadWarnDays { get; set; } = 14;
    public int CardDownloadErrorDays { get; set; } = 21;

    /// <summary>
    /// For card expiry and calibration the warn value is larger than the error value, unlike the
    /// download thresholds.
    /// </summary>
    public int CardExpiryWarnDays { get; set; } = 84;
    public int CardExpiryErrorDays { get; set; } = 28;

    public int DocumentWarnDays { get; set; } = 30;

    public int VehicleDownloadWarnDays { get; set; } = 30;
    public int VehicleDownloadErrorDays { get; set; } = 60;

    public int CalibrationWarnDays { get; set; } = 90;
    public int CalibrationErrorDays { get; set; } = 30;
}
