/*
 * Base for the leaderboard variants: it holds the leaders list and the current user, and selects a
 * short preview window around that user. Subclasses supply only Type.
 */
using System.Collections.Generic;
using BB.Utils;
using System;
using System.Linq;

namespace BB.Features.Chef.Domain.Models
{
	internal abstract class ChefLeaderBoardModel
	{
		public readonly IReadOnlyList<ChefLeaderBoardUserModel> Leaders;
		public readonly CurrentChefLeaderBoardUserModel CurrentUser;

		protected ChefLeaderBoardModel(IReadOnlyList<ChefLeaderBoardUserModel> leaders, CurrentChefLeaderBoardUserModel currentUser)
		{
			Leaders = leaders;
			CurrentUser = currentUser;
			// Computed once at construction; membership is matched by Id.
			IsCurrentUserInLeaders = Leaders.Any(l => l.Id == currentUser.Id);
		}

		public abstract ChefLeaderBoardType Type { get; }

		public bool IsCurrentUserInLeaders { get; }

		/// <summary>
		/// Animates only when the rank changed and the better of the old and new ranks falls within
		/// the leaders count. With 10 leaders, a move from 12 to 8 animates, while 50 to 40 does
		/// not.
		/// </summary>
		public bool ShouldPlayChangePlaceAnimation =>
			CurrentUser.PreviousChefRank != CurrentUser.Rank && Math.Min(CurrentUser.Rank, CurrentUser.PreviousChefRank) <= Leaders.Count;

		public IReadOnlyList<ChefLeaderBoardUserModel> GetUsersForPreview()
		{
			var usersForPreview = new List<ChefLeaderBoardUserModel>();
			var userIndex = Leaders.IndexOf(u => u.Id == CurrentUser.Id);

			if (userIndex < 0)
			{
				// When the user is not listed, the preview is the top three leaders with the user
				// appended after them.
				usersForPreview.AddRange(Leaders.Take(3));
				usersForPreview.Add(CurrentUser);
			}
			else
			{
				var (startIndex, endIndex) = CalculateDisplayIndexes(userIndex, Leaders.Count);

				for (var index = startIndex; index <= endIndex; index++)
				{
					// The user's own slot is filled from CurrentUser rather than from the list
					// entry.
					usersForPreview.Add(userIndex == index ? CurrentUser : Leaders[index]);
				}
			}

			return usersForPreview;
		}

		private static (int startIndex, int endIndex) CalculateDisplayIndexes(int userIndex, int leadersCount)
		{
			var userPlace = userIndex + 1;

			int startIndex;
			int endIndex;

			// Last place shows the final four entries. Otherwise the window is up to four entries,
			// starting two above the user. With 10 leaders, index 4 gives indexes 2 to 5, index 0
			// gives 0 to 3, and index 9 gives 6 to 9.
			if (userPlace == leadersCount)
			{
				startIndex = Math.Max(0, leadersCount - 4);
				endIndex = leadersCount - 1;
			}
			else
			{
				startIndex = Math.Max(0, userPlace - 3);
				endIndex = Math.Min(leadersCount, startIndex + 4) - 1;
			}

			return (startIndex, endIndex);
		}
	}
}
