/*
 * Gives the optional bundle ids for power-ups and the view paths of four badge kinds: regular
 * cooldown, zero cooldown, auto release, and zero cooldown with auto release.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomBasis.PowerUps.Common;

internal interface IBingoPowerUpsPathResolver {
    IReadOnlyCollection<string> GetOptionalBundleIds();

    string ResolveZeroCooldownPowerUpBadgeViewPath();
    string ResolveRegularCooldownPowerUpBadgeViewPath();
    string ResolveAutoReleasePowerUpBadgeViewPath();
    string ResolveZeroCooldownWithAutoReleasePowerUpBadgeViewPath();
}
