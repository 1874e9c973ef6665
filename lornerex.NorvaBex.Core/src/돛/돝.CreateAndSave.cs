/*
 * Holds the part of a class that creates an instance and runs transactional saves of holidays,
 * uploaded files and message states. Create logs in to a company database and runs setup calls
 * before handing back the instance. SetMessageState writes each message's metadata, then
 * recomputes and saves the driver's evaluation on the same connection, so everything commits or
 * rolls back together. Every opened connection is disposed in a finally block.
 */
using lornerex.MishmashDB;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace 돛
{
	internal partial class 돝
	{
		/// <summary>
		/// Runs the loaded evaluation through two steps in this order and then saves its Overview,
		/// all on the caller's connection, so inside SetMessageState it shares that transaction.
		/// </summary>
		private async Task UpdateDriverEvaluation(mmConnection connection, string driverIdentity)
		{
			DriverEvaluation evaluation = await dbc.DriverLoadEvaluationComplete(connection, driverIdentity);
			await 돛(connection, driverIdentity, evaluation);
			await 덷(connection, driverIdentity, evaluation);
			await dbc.DriverSaveEvaluationOverview(connection, driverIdentity, evaluation.Overview);
		}

		private async Task ResetDriverEvaluations()
		{
			mmConnection connection = await dbc.OpenConnectionAsync();
			try
			{
				await connection.BeginTransactionAsync();
				List<Driver> drivers = await dbc.DriversLoad(connection);
				foreach (Driver item in drivers)
				{
					// Every driver gets DriverEvaluationState.None, and the single commit below
					// covers all of them.
					await 덷(connection, item.Identity, DriverEvaluationState.None);
				}
				await connection.CommitAsync();
			}
			finally
			{
				((IDisposable)connection)?.Dispose();
			}
		}

		public static async Task<돝> Create(API_WELMERIO_CORE core, string company, string userName, string password, bool option, string context)
		{
			돝 result = new 돝
			{
				dbb = core
			};
			result.dbc = await API_DATABASE.FROM_COMPANY_LOGIN(core.Database, company, userName, password, option);
			// The norm and regulation registry the driver loads and evaluations read (loaded once).
			global::돎.DriverEvaluation.덷();
			result.돛();
			result.돛(context);
			return result;
		}

		public async Task<FileSaveResult> SaveFile(FileData file)
		{
			int? length = file?.Bytes?.Length;
			// The limit is 32 × 1024 × 1024 bytes (32 MiB), so 33554433 bytes is rejected. A null
			// file or null Bytes gives a null length, which counts as 0 and passes.
			if (length.GetValueOrDefault() > 33554432L)
			{
				return FileSaveResult.FileTooLarge;
			}
			// The size check comes first, so an oversized file reports FileTooLarge even when
			// storage is full.
			if (dbe.덷())
			{
				return FileSaveResult.StorageFull;
			}
			await dbe.덷(file, false);
			return FileSaveResult.Success;
		}

		internal async Task<Holidays> LoadHolidays()
		{
			mmConnection connection = await dbc.OpenConnectionAsync();
			try
			{
				return await dbc.HolidaysLoad(connection);
			}
			finally
			{
				((IDisposable)connection)?.Dispose();
			}
		}

		public async Task SaveHolidays(Holidays holidays)
		{
			mmConnection connection = await dbc.OpenConnectionAsync();
			try
			{
				await connection.BeginTransactionAsync();
				await dbc.HolidaysSave(connection, holidays);
				await connection.CommitAsync();
			}
			finally
			{
				((IDisposable)connection)?.Dispose();
			}
		}

		public async Task SetMessageState(API_MessageSetState_Request request)
		{
			mmConnection connection = await dbc.OpenConnectionAsync();
			try
			{
				await connection.BeginTransactionAsync();
				try
				{
					foreach (string messageIdentity in request.MessageIdentities)
					{
						MessageContext context = await dbc.MessageLoadContextMetadata(connection, request.DriverIdentity, messageIdentity);
						// A message with no stored metadata starts with State None and then gets
						// saved below.
						if (context == null)
						{
							context = new MessageContext
							{
								Identity = messageIdentity,
								State = MessageState.None,
								Comment = d.hb.돏()
							};
						}
						// A null State or Comment leaves the stored value unchanged, so a request
						// can change just one of them.
						if (request.State.HasValue)
						{
							context.State = request.State.Value;
						}
						if (request.Comment != null)
						{
							context.Comment = request.Comment;
						}
						await dbc.MessageSaveContextMetadata(connection, request.DriverIdentity, context);
					}
					// The evaluation is recomputed once, after all messages are written and before
					// the commit.
					await UpdateDriverEvaluation(connection, request.DriverIdentity);
					await dbh.덷().덷(request.DriverIdentity);
					await connection.CommitAsync();
				}
				catch
				{
					// Any failure undoes all message writes and the evaluation update before the
					// exception is rethrown.
					await connection.RollbackAsync();
					throw;
				}
			}
			finally
			{
				((IDisposable)connection)?.Dispose();
			}
		}
	}
}
