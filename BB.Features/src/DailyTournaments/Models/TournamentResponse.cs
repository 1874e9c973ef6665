/*
 * Outcome of a tournament fetch: either a model with IsSuccessful set, or a stored exception.
 * AsTaskAsync turns it into an already-completed task that is faulted with the stored exception on
 * failure. Empty is a shared failed instance whose exception message is "Empty".
 */
using System;
using System.Threading.Tasks;
using Core;

namespace BB.Features.DailyTournaments.Models
{
	public class TournamentResponse
	{
		public static readonly TournamentResponse Empty =
			new TournamentResponse(new AppException("Empty"));
		
		public readonly TournamentModel Tournament;
		public readonly Exception Exception;
		public readonly bool IsSuccessful;

		public TournamentResponse(TournamentModel model)
		{
			Tournament = model;
			IsSuccessful = true;
			Exception = null;
		}

		public TournamentResponse(Exception exception)
		{
			Tournament = null;
			IsSuccessful = false;
			Exception = exception;
		}

		public Task<TournamentModel> AsTaskAsync()
		{
			var complete = new TaskCompletionSource<TournamentModel>();
			if (IsSuccessful)
            {
				complete.SetResult(Tournament);
			}
			else
			{
				complete.SetException(Exception);
			}

			return complete.Task;
		}
	}
}
