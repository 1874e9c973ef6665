/*
 * Dock icon item with value equality on type and string_id only. Other ItemDto fields, such as
 * data, never affect Equals or GetHashCode.
 */
using System;
using BB.Features.FeaturedDocks.Dtos;

namespace BB.Features.PlayerTournament.Icon
{
    public class PlayerTournamentIconItemDto : ItemDto, IEquatable<PlayerTournamentIconItemDto>
    {
        public bool Equals(PlayerTournamentIconItemDto other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return type == other.type && string_id == other.string_id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact runtime type, so an instance of a subclass never equals a base
            // instance.
            if (obj.GetType() != GetType())
                return false;

            return Equals((PlayerTournamentIconItemDto) obj);
        }

        public override int GetHashCode()
        {
            // Combines both fields with a 397 multiplier and XOR, and a null field contributes 0.
            // This stays consistent with Equals because it uses the same two fields.
            return ((type != null ? type.GetHashCode () : 0)*397) ^ (string_id != null ? string_id.GetHashCode () : 0);
        }
    }
}
