/*
 * Orders a mixed list of participant and separator view models by rank, and places each separator
 * just before the participants whose rank equals its start rank. Compare tries each pairing helper
 * in turn. A helper returns null when its arguments are not the types it handles, so the first
 * helper whose two casts both succeed decides. Any other pair compares as equal.
 */
using BB.Features.Infra;
using BB.Features.PlayerTournament.Tabs.Participants.Models;
using System.Collections.Generic;

namespace BB.Features.PlayerTournament.Tabs.Participants.Common
{
    internal class ParticipantsAndSeparatorsViewModelComparer : IComparer<ViewModelBase>
    {
        public int Compare(ViewModelBase x, ViewModelBase y)
        {
            var participantX = x as ParticipantViewModel;
            var participantY = y as ParticipantViewModel;
            var separatorX = x as SeparatorViewModel;
            var separatorY = y as SeparatorViewModel;
            return CompareParticipants(participantX, participantY)
                   ?? CompareSeparators(separatorX, separatorY)
                   ?? CompareParticipantAndSeparator(participantX, separatorY)
                   ?? CompareSeparatorAndParticipant(separatorX, participantY)
                   ?? 0;
        }

        private static int? CompareParticipants(ParticipantViewModel x, ParticipantViewModel y)
        {
            if (x == null || y == null)
            {
                return null;
            }

            // Within the same rank the current player's row comes first, because the flags are
            // compared y against x and true sorts above false. Otherwise names decide, compared
            // ordinally.
            if (x.Rank == y.Rank)
            {
                var isCurrentPlayer = y.IsCurrentPlayer.CompareTo(x.IsCurrentPlayer);
                return isCurrentPlayer == 0 ? string.Compare(x.Name, y.Name, System.StringComparison.Ordinal) : isCurrentPlayer;
            }

            return x.Rank.CompareTo(y.Rank);
        }

        private static int? CompareSeparators(SeparatorViewModel x, SeparatorViewModel y)
        {
            if (x == null || y == null)
            {
                return null;
            }

            return x.StartRank.CompareTo(y.StartRank);
        }

        private static int? CompareParticipantAndSeparator(ParticipantViewModel x, SeparatorViewModel y)
        {
            if (x == null || y == null)
            {
                return null;
            }

            // A tie between a participant's rank and a separator's start rank puts the participant
            // after. For example, two rank 1 rows and a separator starting at 1 sort as the
            // separator, then the current player, then the other name.
            return x.Rank == y.StartRank ? 1 : x.Rank.CompareTo(y.StartRank);
        }

        private static int? CompareSeparatorAndParticipant(SeparatorViewModel x, ParticipantViewModel y)
        {
            if (x == null || y == null)
            {
                return null;
            }

            return x.StartRank == y.Rank ? -1 : x.StartRank.CompareTo(y.Rank);
        }
    }
}
