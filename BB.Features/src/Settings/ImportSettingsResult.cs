/*
 * Import outcomes; Undefined is 0, so an unset value reads as Undefined.
 */
namespace BB.Features.Settings;

public enum ImportSettingsResult
{
    Undefined,
    Succeed,
    NotNeeded,
    NotFound,
}
