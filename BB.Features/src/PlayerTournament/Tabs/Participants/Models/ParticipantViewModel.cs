/*
 * Participant row data. Its own CompareTo orders by rank alone, while the list comparer also
 * breaks rank ties by current player and then by name.
 */
using System;
using BB.Features.Infra;
using BB.Features.User.Avatar.Models;

namespace BB.Features.PlayerTournament.Tabs.Participants.Models
{
    internal class ParticipantViewModel : ViewModelBase, IComparable<ParticipantViewModel>
    {
        public Int32 Rank;
        public Int32 Points;
        public Boolean IsCurrentPlayer;
        public UserAvatarModel Avatar;

        public int CompareTo(ParticipantViewModel other)
        {
            return Rank.CompareTo(other.Rank);
        }
    }
}
