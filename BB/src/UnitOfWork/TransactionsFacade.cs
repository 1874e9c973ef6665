/*
 * Runs several asynchronous creations of disposable values as one all-or-nothing step and returns
 * either every created value or an empty result. Each creation delegate is wrapped in a
 * UnitOfWorkWrapper, which exposes a unit of work and, through an out parameter, a getter for the
 * value that unit produced. The units are grouped into a CompositeUnitOfWork (a single delegate
 * uses its unit alone), and ExecuteAsync is awaited once. Only if it returns true and the token is
 * not cancelled are the getters read and packed into a tuple or array; otherwise RollbackAsync is
 * awaited on the same unit and a result built with the parameterless constructor is returned. Many
 * public overloads forward to private generic bodies parameterised by the result type, so one body
 * serves both OperationResult and IOperationResult delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Utils;

namespace BB.UnitOfWork
{
	/// <summary>
	/// Holds no fields, so every call builds its own wrappers and composite, and concurrent calls
	/// share no state inside this class.
	/// </summary>
	public static class TransactionsFacade
	{
		/// <summary>
		/// Single-delegate form, which executes the wrapper's unit directly without a composite.
		/// The token is never passed to createTask. It is checked only after ExecuteAsync returns,
		/// so cancellation cannot interrupt the creation itself; it only decides whether the
		/// outcome is kept or rolled back.
		/// </summary>
		public static async Task<OperationResult<T>> CreateAllOrDisposeAsync<T>(
			Func<Task<OperationResult<T>>> createTask, CancellationToken token)
			where T : IDisposable
		{
			// The wrapper object is dropped after taking its UnitOfWork, so getResult, assigned
			// through the out parameter, is the only route back to the created value.
			var transaction = new UnitOfWorkWrapper<T, OperationResult<T>>(createTask, out var getResult).UnitOfWork;
			// Both conditions must hold. If execution succeeds but the token is cancelled before
			// this check, control still falls through to rollback, and the caller gets an empty
			// result instead of the value.
			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				// getResult is invoked only on this path, after the unit has reported success.
				return new OperationResult<T>(getResult());
			}

			// Reached when execute returned false or the token was cancelled. Rollback is awaited
			// first, so the returned task completes only after rollback has finished.
			await transaction.RollbackAsync();
			return new OperationResult<T>();
		}

		/// <summary>
		/// Two concrete OperationResult delegates, forwarded to the private two-item body with
		/// TOperationResult1 and TOperationResult2 bound to OperationResult&lt;T1&gt; and
		/// OperationResult&lt;T2&gt;.
		/// </summary>
		public static Task<OperationResult<(T1, T2)>> CreateAllOrDisposeAsync<T1, T2>(
			Func<Task<OperationResult<T1>>> createFirstTask,
			Func<Task<OperationResult<T2>>> createSecondTask,
			CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
		{
			return CreateAllOrDisposeAsync<T1, T2, OperationResult<T1>, OperationResult<T2>>(createFirstTask,
				createSecondTask, token);
		}

		/// <summary>
		/// Same as the overload above for delegates returning the IOperationResult interface. The
		/// private body accepts either kind because it only requires each TOperationResult to
		/// implement IOperationResult&lt;T&gt;.
		/// </summary>
		public static Task<OperationResult<(T1, T2)>> CreateAllOrDisposeAsync<T1, T2>(
			Func<Task<IOperationResult<T1>>> createFirstTask,
			Func<Task<IOperationResult<T2>>> createSecondTask,
			CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
		{
			return CreateAllOrDisposeAsync<T1, T2, IOperationResult<T1>, IOperationResult<T2>>(createFirstTask,
				createSecondTask, token);
		}

		/// <summary>
		/// Three interface-typed delegates, forwarded unchanged to the private three-item body. The
		/// four- and five-item interface overloads below follow the same pattern.
		/// </summary>
		public static Task<OperationResult<(T1, T2, T3)>> CreateAllOrDisposeAsync<T1, T2, T3>(
			Func<Task<IOperationResult<T1>>> createFirstTask,
			Func<Task<IOperationResult<T2>>> createSecondTask,
			Func<Task<IOperationResult<T3>>> createThirdTask,
			CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
		{
			return CreateAllOrDisposeAsync<T1, T2, T3, IOperationResult<T1>, IOperationResult<T2>, IOperationResult<T3>>(
				createFirstTask, createSecondTask, createThirdTask, token);
		}

		public static Task<OperationResult<(T1, T2, T3, T4)>> CreateAllOrDisposeAsync<T1, T2, T3, T4>(
			Func<Task<IOperationResult<T1>>> createFirstTask,
			Func<Task<IOperationResult<T2>>> createSecondTask,
			Func<Task<IOperationResult<T3>>> createThirdTask,
			Func<Task<IOperationResult<T4>>> createFourthTask,
			CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
			where T4 : IDisposable
		{
			return CreateAllOrDisposeAsync<T1, T2, T3, T4, IOperationResult<T1>, IOperationResult<T2>, IOperationResult<T3>,
				IOperationResult<T4>>(
				createFirstTask, createSecondTask, createThirdTask, createFourthTask, token);
		}

		public static Task<OperationResult<(T1, T2, T3, T4, T5)>> CreateAllOrDisposeAsync<T1, T2, T3, T4, T5>(
			Func<Task<IOperationResult<T1>>> createFirstTask,
			Func<Task<IOperationResult<T2>>> createSecondTask,
			Func<Task<IOperationResult<T3>>> createThirdTask,
			Func<Task<IOperationResult<T4>>> createFourthTask,
			Func<Task<IOperationResult<T5>>> createFifthTask,
			CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
			where T4 : IDisposable
			where T5 : IDisposable
		{
			return CreateAllOrDisposeAsync<T1, T2, T3, T4, T5, IOperationResult<T1>, IOperationResult<T2>,
				IOperationResult<T3>, IOperationResult<T4>, IOperationResult<T5>>(
				createFirstTask, createSecondTask, createThirdTask, createFourthTask, createFifthTask, token);
		}

		/// <summary>
		/// Three concrete OperationResult delegates handled inline rather than forwarded. Its
		/// declared return type is IOperationResult&lt;(T1, T2, T3)&gt;, although the object built
		/// is an OperationResult, so callers see it through the interface type.
		/// </summary>
		public static async Task<IOperationResult<(T1, T2, T3)>> CreateAllOrDisposeAsync<T1, T2, T3>(
			Func<Task<OperationResult<T1>>> createFirstTask,
			Func<Task<OperationResult<T2>>> createSecondTask,
			Func<Task<OperationResult<T3>>> createThirdTask,
			CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
		{
			// Each getter comes from its own wrapper, built in argument order, so tuple position n
			// is always filled from the delegate passed in position n.
			var firstWrapper = new UnitOfWorkWrapper<T1, OperationResult<T1>>(createFirstTask, out var getFirstResult);
			var secondWrapper = new UnitOfWorkWrapper<T2, OperationResult<T2>>(createSecondTask, out var getSecondResult);
			var thirdWrapper = new UnitOfWorkWrapper<T3, OperationResult<T3>>(createThirdTask, out var getThirdResult);

			// Units go to the composite in the same order as the delegates. Whether they run one
			// after another or together is decided by CompositeUnitOfWork, not here.
			var transaction =
				new CompositeUnitOfWork(firstWrapper.UnitOfWork, secondWrapper.UnitOfWork, thirdWrapper.UnitOfWork);

			// The composite reports one outcome for the whole group. A false result or a late
			// cancellation rolls back the group through the composite, not unit by unit in this
			// method.
			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				// The getters are read left to right into the tuple, and only on this success
				// path.
				return new OperationResult<(T1, T2, T3)>((getFirstResult(), getSecondResult(), getThirdResult()));
			}

			// Rollback goes through the composite, so the three units are rolled back as one call.
			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2, T3)>();
		}

		/// <summary>
		/// Takes Task instances the caller has already created, so their work may already be
		/// running before the composite executes. The helper below adapts them into the delegate
		/// form.
		/// </summary>
		public static Task<OperationResult<T[]>> CreateAllOrDisposeAsync<T>(Task<OperationResult<T>>[] createTasks,
			CancellationToken token) where T : IDisposable
		{
			return CreateAllOrDisposeAsync<T, OperationResult<T>>(createTasks, token);
		}

		/// <summary>
		/// Interface-typed counterpart of the already-created-task overload, forwarded with
		/// TOperationResult bound to IOperationResult&lt;T&gt;.
		/// </summary>
		public static Task<OperationResult<T[]>> CreateAllOrDisposeAsync<T>(Task<IOperationResult<T>>[] createTasks,
			CancellationToken token) where T : IDisposable
		{
			return CreateAllOrDisposeAsync<T, IOperationResult<T>>(createTasks, token);
		}

		/// <summary>
		/// The token comes first so the delegates can be passed as a params list. For example,
		/// CreateAllOrDisposeAsync(token, a, b, c) yields a three-element array on success.
		/// </summary>
		public static Task<OperationResult<T[]>> CreateAllOrDisposeAsync<T>(CancellationToken token,
			params Func<Task<OperationResult<T>>>[] createTasks) where T : IDisposable
		{
			return CreateAllOrDisposeAsync<T, OperationResult<T>>(createTasks, token);
		}

		/// <summary>
		/// Interface-typed params form; same ordering and result shape as the overload above.
		/// </summary>
		public static Task<OperationResult<T[]>> CreateAllOrDisposeAsync<T>(CancellationToken token,
			params Func<Task<IOperationResult<T>>>[] createTasks) where T : IDisposable
		{
			return CreateAllOrDisposeAsync<T, IOperationResult<T>>(createTasks, token);
		}

		/// <summary>
		/// Turns already-created tasks into delegates so that the array body below is the only
		/// place holding the execute-or-rollback logic. Index order is kept.
		/// </summary>
		private static Task<OperationResult<T[]>> CreateAllOrDisposeAsync<T, TOperationResult>(
			Task<TOperationResult>[] createTasks,
			CancellationToken token) where T : IDisposable where TOperationResult : IOperationResult<T>
		{
			// One delegate slot per task, so the index of each task and its delegate stay equal.
			var createFuncs = new Func<Task<TOperationResult>>[createTasks.Length];
			for (int i = 0; i < createTasks.Length; i++)
			{
				// Copying into a loop-local variable gives each lambda its own captured task.
				// Capturing i directly would make every lambda read the shared loop variable after
				// the loop ended, when i equals Length, and indexing createTasks with it would
				// throw.
				var createdTask = createTasks[i];
				createFuncs[i] = () => createdTask;
			}
			
			// Each delegate hands back the same Task instance every time it is invoked; it never
			// starts new work.
			return CreateAllOrDisposeAsync<T, TOperationResult>(createFuncs, token);
		}

		/// <summary>
		/// Main body for any number of same-typed items. With an empty array no units are created,
		/// and what ExecuteAsync then reports is up to CompositeUnitOfWork.
		/// </summary>
		private static async Task<OperationResult<T[]>> CreateAllOrDisposeAsync<T, TOperationResult>(
			Func<Task<TOperationResult>>[] createTasks,
			CancellationToken token) where T : IDisposable where TOperationResult : IOperationResult<T>
		{
			// Filled as a side effect of MapFuncToUnitOfWork, one getter per delegate, in the same
			// order as createTasks.
			var resultsFuncs = new List<Func<T>>(createTasks.Length);

			// Select is lazy, so it is the ToArray call that runs MapFuncToUnitOfWork for each
			// delegate, filling resultsFuncs before the composite is constructed. With three
			// delegates, resultsFuncs ends up holding three getters at indexes 0 to 2, matching
			// the three units.
			var transaction = new CompositeUnitOfWork(createTasks
				.Select(x => MapFuncToUnitOfWork(x, resultsFuncs))
				.ToArray(createTasks.Length));

			// Same rule as the fixed-size forms: success plus no cancellation, checked only after
			// execution, is required before any getter is read.
			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				// Getter i produces element i, so the returned array keeps the input order.
				return new OperationResult<T[]>(resultsFuncs
					.Select(resultFunc => resultFunc.Invoke())
					.ToArray(createTasks.Length));
			}

			// Rollback covers every unit built from createTasks, including ones whose own creation
			// succeeded.
			await transaction.RollbackAsync();
			return new OperationResult<T[]>();
		}

		/// <summary>
		/// The four-, five-, six- and seven-item concrete forms repeat, inline, the same wrap,
		/// compose, execute, then read-or-roll-back sequence as the three-item form. Only the tuple
		/// width changes.
		/// </summary>
		public static async Task<OperationResult<(T1, T2, T3, T4)>> CreateAllOrDisposeAsync<T1, T2, T3, T4>(
			Func<Task<OperationResult<T1>>> createFirstTask,
			Func<Task<OperationResult<T2>>> createSecondTask,
			Func<Task<OperationResult<T3>>> createThirdTask,
			Func<Task<OperationResult<T4>>> createFourthTask,
			CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
			where T4 : IDisposable
		{
			// Getters are matched to wrappers by position, as in the three-item form, so the tuple
			// order equals the argument order.
			var firstWrapper = new UnitOfWorkWrapper<T1, OperationResult<T1>>(createFirstTask, out var getFirstResult);
			var secondWrapper = new UnitOfWorkWrapper<T2, OperationResult<T2>>(createSecondTask, out var getSecondResult);
			var thirdWrapper = new UnitOfWorkWrapper<T3, OperationResult<T3>>(createThirdTask, out var getThirdResult);
			var fourthWrapper = new UnitOfWorkWrapper<T4, OperationResult<T4>>(createFourthTask, out var getFourthResult);

			var transaction =
				new CompositeUnitOfWork(firstWrapper.UnitOfWork, secondWrapper.UnitOfWork, thirdWrapper.UnitOfWork,
					fourthWrapper.UnitOfWork);

			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				return new OperationResult<(T1, T2, T3, T4)>((getFirstResult(), getSecondResult(), getThirdResult(),
					getFourthResult()));
			}

			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2, T3, T4)>();
		}

		/// <summary>
		/// Five concrete delegates; the same sequence with a five-element tuple.
		/// </summary>
		public static async Task<OperationResult<(T1, T2, T3, T4, T5)>> CreateAllOrDisposeAsync<T1, T2, T3, T4, T5>(
			Func<Task<OperationResult<T1>>> createFirstTask,
			Func<Task<OperationResult<T2>>> createSecondTask,
			Func<Task<OperationResult<T3>>> createThirdTask,
			Func<Task<OperationResult<T4>>> createFourthTask,
			Func<Task<OperationResult<T5>>> createFifthTask,
			CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
			where T4 : IDisposable
			where T5 : IDisposable
		{
			var firstWrapper = new UnitOfWorkWrapper<T1, OperationResult<T1>>(createFirstTask, out var getFirstResult);
			var secondWrapper = new UnitOfWorkWrapper<T2, OperationResult<T2>>(createSecondTask, out var getSecondResult);
			var thirdWrapper = new UnitOfWorkWrapper<T3, OperationResult<T3>>(createThirdTask, out var getThirdResult);
			var fourthWrapper = new UnitOfWorkWrapper<T4, OperationResult<T4>>(createFourthTask, out var getFourthResult);
			var fifthWrapper = new UnitOfWorkWrapper<T5, OperationResult<T5>>(createFifthTask, out var getFifthResult);

			var transaction =
				new CompositeUnitOfWork(firstWrapper.UnitOfWork, secondWrapper.UnitOfWork, thirdWrapper.UnitOfWork,
					fourthWrapper.UnitOfWork, fifthWrapper.UnitOfWork);

			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				return new OperationResult<(T1, T2, T3, T4, T5)>((getFirstResult(), getSecondResult(), getThirdResult(),
					getFourthResult(), getFifthResult()));
			}

			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2, T3, T4, T5)>();
		}

		/// <summary>
		/// Six concrete delegates; the same sequence with a six-element tuple.
		/// </summary>
		public static async Task<OperationResult<(T1, T2, T3, T4, T5, T6)>> CreateAllOrDisposeAsync<T1, T2, T3, T4, T5,
			T6>(
			Func<Task<OperationResult<T1>>> createFirstTask,
			Func<Task<OperationResult<T2>>> createSecondTask,
			Func<Task<OperationResult<T3>>> createThirdTask,
			Func<Task<OperationResult<T4>>> createFourthTask,
			Func<Task<OperationResult<T5>>> createFifthTask,
			Func<Task<OperationResult<T6>>> createSixthTask,
			CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
			where T4 : IDisposable
			where T5 : IDisposable
			where T6 : IDisposable
		{
			var firstWrapper = new UnitOfWorkWrapper<T1, OperationResult<T1>>(createFirstTask, out var getFirstResult);
			var secondWrapper = new UnitOfWorkWrapper<T2, OperationResult<T2>>(createSecondTask, out var getSecondResult);
			var thirdWrapper = new UnitOfWorkWrapper<T3, OperationResult<T3>>(createThirdTask, out var getThirdResult);
			var fourthWrapper = new UnitOfWorkWrapper<T4, OperationResult<T4>>(createFourthTask, out var getFourthResult);
			var fifthWrapper = new UnitOfWorkWrapper<T5, OperationResult<T5>>(createFifthTask, out var getFifthResult);
			var sixthWrapper = new UnitOfWorkWrapper<T6, OperationResult<T6>>(createSixthTask, out var getSixthResult);

			var transaction =
				new CompositeUnitOfWork(firstWrapper.UnitOfWork, secondWrapper.UnitOfWork, thirdWrapper.UnitOfWork,
					fourthWrapper.UnitOfWork, fifthWrapper.UnitOfWork, sixthWrapper.UnitOfWork);

			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				return new OperationResult<(T1, T2, T3, T4, T5, T6)>((getFirstResult(), getSecondResult(),
					getThirdResult(), getFourthResult(), getFifthResult(), getSixthResult()));
			}

			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2, T3, T4, T5, T6)>();
		}

		/// <summary>
		/// Seven concrete delegates; the same sequence with a seven-element tuple.
		/// </summary>
		public static async Task<OperationResult<(T1, T2, T3, T4, T5, T6, T7)>>
			CreateAllOrDisposeAsync<T1, T2, T3, T4, T5, T6, T7>(
				Func<Task<OperationResult<T1>>> createFirstTask,
				Func<Task<OperationResult<T2>>> createSecondTask,
				Func<Task<OperationResult<T3>>> createThirdTask,
				Func<Task<OperationResult<T4>>> createFourthTask,
				Func<Task<OperationResult<T5>>> createFifthTask,
				Func<Task<OperationResult<T6>>> createSixthTask,
				Func<Task<OperationResult<T7>>> createSeventhTask,
				CancellationToken token)
				where T1 : IDisposable
				where T2 : IDisposable
				where T3 : IDisposable
				where T4 : IDisposable
				where T5 : IDisposable
				where T6 : IDisposable
				where T7 : IDisposable
		{
			var firstWrapper = new UnitOfWorkWrapper<T1, OperationResult<T1>>(createFirstTask, out var getFirstResult);
			var secondWrapper = new UnitOfWorkWrapper<T2, OperationResult<T2>>(createSecondTask, out var getSecondResult);
			var thirdWrapper = new UnitOfWorkWrapper<T3, OperationResult<T3>>(createThirdTask, out var getThirdResult);
			var fourthWrapper = new UnitOfWorkWrapper<T4, OperationResult<T4>>(createFourthTask, out var getFourthResult);
			var fifthWrapper = new UnitOfWorkWrapper<T5, OperationResult<T5>>(createFifthTask, out var getFifthResult);
			var sixthWrapper = new UnitOfWorkWrapper<T6, OperationResult<T6>>(createSixthTask, out var getSixthResult);
			var seventhWrapper = new UnitOfWorkWrapper<T7, OperationResult<T7>>(createSeventhTask, out var getSeventhResult);

			var transaction =
				new CompositeUnitOfWork(firstWrapper.UnitOfWork, secondWrapper.UnitOfWork, thirdWrapper.UnitOfWork,
					fourthWrapper.UnitOfWork, fifthWrapper.UnitOfWork, sixthWrapper.UnitOfWork,
					seventhWrapper.UnitOfWork);

			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				return new OperationResult<(T1, T2, T3, T4, T5, T6, T7)>((getFirstResult(), getSecondResult(),
					getThirdResult(), getFourthResult(), getFifthResult(), getSixthResult(), getSeventhResult()));
			}

			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2, T3, T4, T5, T6, T7)>();
		}

		/// <summary>
		/// One value of its own type followed by any number of T2 values. The first delegate
		/// becomes unit 0 of the composite, and the others follow in array order.
		/// </summary>
		public static async Task<OperationResult<(T1, T2[])>> CreateAllOrDisposeAsync<T1, T2>(CancellationToken token,
			Func<Task<OperationResult<T1>>> createFirstTask, Func<Task<OperationResult<T2>>>[] others)
			where T1 : IDisposable
			where T2 : IDisposable
		{
			// Holds getters only for others; the first value is read separately through
			// getFirstResult.
			var resultsFuncs =
				new List<Func<T2>>(others.Length);

			var firstWrapper =
				new UnitOfWorkWrapper<T1, OperationResult<T1>>(createFirstTask, out var getFirstResult);

			// The list seed puts the first unit ahead of the others. Concat and Select are lazy,
			// so the final ToArray both builds the unit array and fills resultsFuncs. For example,
			// with two others the composite holds three units and resultsFuncs holds two getters.
			var transaction = new CompositeUnitOfWork(
				new List<ITaskUnitOfWork>() {firstWrapper.UnitOfWork}
					.Concat(others.Select(x => MapFuncToUnitOfWork(x, resultsFuncs))).ToArray());

			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				// The first value fills the tuple's first slot, and the others' getters are read
				// in array order into the T2 array.
				return new OperationResult<(T1, T2[])>((getFirstResult(), resultsFuncs
					.Select(resultFunc => resultFunc.Invoke())
					.ToArray(others.Length)));
			}

			// Rollback includes the first unit as well as every unit from others.
			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2[])>();
		}

		/// <summary>
		/// Interface-typed first-plus-array form, forwarded to the private body that accepts any
		/// TOperationResult implementing IOperationResult.
		/// </summary>
		public static Task<OperationResult<(T1, T2[])>> CreateAllOrDisposeAsync<T1, T2>(CancellationToken token,
			Func<Task<IOperationResult<T1>>> createFirstTask, Func<Task<IOperationResult<T2>>>[] others)
			where T1 : IDisposable
			where T2 : IDisposable
		{
			return CreateAllOrDisposeAsync<T1, T2, IOperationResult<T1>, IOperationResult<T2>>(token,
				createFirstTask, others);
		}

		/// <summary>
		/// Private generic bodies behind the forwarding overloads. One body serves both
		/// OperationResult and IOperationResult delegates because both satisfy the
		/// IOperationResult&lt;T&gt; constraints declared here.
		/// </summary>
		private static async Task<OperationResult<(T1, T2)>>
			CreateAllOrDisposeAsync<T1, T2, TOperationResult1, TOperationResult2>(
				Func<Task<TOperationResult1>> createFirstTask,
				Func<Task<TOperationResult2>> createSecondTask,
				CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where TOperationResult1 : IOperationResult<T1>
			where TOperationResult2 : IOperationResult<T2>
		{
			var firstWrapper =
				new UnitOfWorkWrapper<T1, TOperationResult1>(createFirstTask, out var getFirstResult);
			var secondWrapper =
				new UnitOfWorkWrapper<T2, TOperationResult2>(createSecondTask, out var getSecondResult);

			var transaction =
				new CompositeUnitOfWork(firstWrapper.UnitOfWork, secondWrapper.UnitOfWork);

			// The same all-or-nothing check as the public forms: the token is read once, after
			// execution.
			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				return new OperationResult<(T1, T2)>((getFirstResult(), getSecondResult()));
			}

			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2)>();
		}

		/// <summary>
		/// Three-item private body; identical in structure to the two-item one, with one more
		/// wrapper and tuple slot.
		/// </summary>
		private static async Task<OperationResult<(T1, T2, T3)>>
			CreateAllOrDisposeAsync<T1, T2, T3, TOperationResult1, TOperationResult2, TOperationResult3>(
				Func<Task<TOperationResult1>> createFirstTask,
				Func<Task<TOperationResult2>> createSecondTask,
				Func<Task<TOperationResult3>> createThirdTask,
				CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
			where TOperationResult1 : IOperationResult<T1>
			where TOperationResult2 : IOperationResult<T2>
			where TOperationResult3 : IOperationResult<T3>
		{
			var firstWrapper =
				new UnitOfWorkWrapper<T1, TOperationResult1>(createFirstTask, out var getFirstResult);
			var secondWrapper =
				new UnitOfWorkWrapper<T2, TOperationResult2>(createSecondTask, out var getSecondResult);
			var thirdWrapper =
				new UnitOfWorkWrapper<T3, TOperationResult3>(createThirdTask, out var getThirdResult);

			var transaction =
				new CompositeUnitOfWork(firstWrapper.UnitOfWork, secondWrapper.UnitOfWork, thirdWrapper.UnitOfWork);

			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				return new OperationResult<(T1, T2, T3)>((getFirstResult(), getSecondResult(), getThirdResult()));
			}

			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2, T3)>();
		}

		/// <summary>
		/// Four-item private body, reached from the public four-item interface overload.
		/// </summary>
		private static async Task<OperationResult<(T1, T2, T3, T4)>>
			CreateAllOrDisposeAsync<T1, T2, T3, T4, TOperationResult1, TOperationResult2, TOperationResult3,
				TOperationResult4>(Func<Task<TOperationResult1>> createFirstTask,
				Func<Task<TOperationResult2>> createSecondTask,
				Func<Task<TOperationResult3>> createThirdTask,
				Func<Task<TOperationResult4>> createFourthTask,
				CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
			where T4 : IDisposable
			where TOperationResult1 : IOperationResult<T1>
			where TOperationResult2 : IOperationResult<T2>
			where TOperationResult3 : IOperationResult<T3>
			where TOperationResult4 : IOperationResult<T4>
		{
			var firstWrapper =
				new UnitOfWorkWrapper<T1, TOperationResult1>(createFirstTask, out var getFirstResult);
			var secondWrapper =
				new UnitOfWorkWrapper<T2, TOperationResult2>(createSecondTask, out var getSecondResult);
			var thirdWrapper =
				new UnitOfWorkWrapper<T3, TOperationResult3>(createThirdTask, out var getThirdResult);
			var fourthWrapper =
				new UnitOfWorkWrapper<T4, TOperationResult4>(createFourthTask, out var getFourthResult);

			var transaction =
				new CompositeUnitOfWork(firstWrapper.UnitOfWork, secondWrapper.UnitOfWork, thirdWrapper.UnitOfWork,
					fourthWrapper.UnitOfWork);

			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				return new OperationResult<(T1, T2, T3, T4)>((getFirstResult(), getSecondResult(), getThirdResult(),
					getFourthResult()));
			}

			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2, T3, T4)>();
		}

		/// <summary>
		/// Five-item private body, reached from the public five-item interface overload.
		/// </summary>
		private static async Task<OperationResult<(T1, T2, T3, T4, T5)>>
			CreateAllOrDisposeAsync<T1, T2, T3, T4, T5, TOperationResult1, TOperationResult2, TOperationResult3,
				TOperationResult4, TOperationResult5>(
				Func<Task<TOperationResult1>> createFirstTask,
				Func<Task<TOperationResult2>> createSecondTask,
				Func<Task<TOperationResult3>> createThirdTask,
				Func<Task<TOperationResult4>> createFourthTask,
				Func<Task<TOperationResult5>> createFifthTask,
				CancellationToken token)
			where T1 : IDisposable
			where T2 : IDisposable
			where T3 : IDisposable
			where T4 : IDisposable
			where T5 : IDisposable
			where TOperationResult1 : IOperationResult<T1>
			where TOperationResult2 : IOperationResult<T2>
			where TOperationResult3 : IOperationResult<T3>
			where TOperationResult4 : IOperationResult<T4>
			where TOperationResult5 : IOperationResult<T5>
		{
			var firstWrapper =
				new UnitOfWorkWrapper<T1, TOperationResult1>(createFirstTask, out var getFirstResult);
			var secondWrapper =
				new UnitOfWorkWrapper<T2, TOperationResult2>(createSecondTask, out var getSecondResult);
			var thirdWrapper =
				new UnitOfWorkWrapper<T3, TOperationResult3>(createThirdTask, out var getThirdResult);
			var fourthWrapper =
				new UnitOfWorkWrapper<T4, TOperationResult4>(createFourthTask, out var getFourthResult);
			var fifthWrapper =
				new UnitOfWorkWrapper<T5, TOperationResult5>(createFifthTask, out var getFifthResult);

			var transaction =
				new CompositeUnitOfWork(firstWrapper.UnitOfWork, secondWrapper.UnitOfWork, thirdWrapper.UnitOfWork,
					fourthWrapper.UnitOfWork, fifthWrapper.UnitOfWork);

			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				return new OperationResult<(T1, T2, T3, T4, T5)>((getFirstResult(), getSecondResult(), getThirdResult(),
					getFourthResult(), getFifthResult()));
			}

			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2, T3, T4, T5)>();
		}

		/// <summary>
		/// Private counterpart of the first-plus-array form. Units and getters are ordered the same
		/// way as in the concrete version above.
		/// </summary>
		private static async Task<OperationResult<(T1, T2[])>>
			CreateAllOrDisposeAsync<T1, T2, TOperationResult1, TOperationResult2>(CancellationToken token,
				Func<Task<TOperationResult1>> createFirstTask,
				Func<Task<TOperationResult2>>[] others)
			where T1 : IDisposable
			where T2 : IDisposable
			where TOperationResult1 : IOperationResult<T1>
			where TOperationResult2 : IOperationResult<T2>
		{
			// Sized to others only, since the first value has its own getter.
			var resultsFuncs =
				new List<Func<T2>>(others.Length);

			var firstWrapper =
				new UnitOfWorkWrapper<T1, TOperationResult1>(createFirstTask, out var getFirstResult);

			// As in the concrete version, the final ToArray forces the lazy Select, so
			// resultsFuncs is complete before the composite exists.
			var transaction = new CompositeUnitOfWork(
				new List<ITaskUnitOfWork>() {firstWrapper.UnitOfWork}
					.Concat(others.Select(x => MapFuncToUnitOfWork(x, resultsFuncs))).ToArray());

			if (await transaction.ExecuteAsync() && !token.IsCancellationRequested)
			{
				return new OperationResult<(T1, T2[])>((getFirstResult(), resultsFuncs
					.Select(resultFunc => resultFunc.Invoke())
					.ToArray(others.Length)));
			}

			await transaction.RollbackAsync();
			return new OperationResult<(T1, T2[])>();
		}

		/// <summary>
		/// Wraps one delegate and records its getter as a side effect, so the caller's list grows
		/// by one on each call. Getters stay aligned with units only because callers enumerate the
		/// delegates once and in order.
		/// </summary>
		private static ITaskUnitOfWork MapFuncToUnitOfWork<T, TOperationResult>(Func<Task<TOperationResult>> func,
			List<Func<T>> resultsFuncs) where T : IDisposable where TOperationResult : IOperationResult<T>
		{
			var unitOfWork =
				new UnitOfWorkWrapper<T, TOperationResult>(func, out var getResult);

			// The getter is added before the unit is returned, so its position in the list equals
			// the position of the returned unit in the enumeration that called this method.
			resultsFuncs.Add(getResult);
			return unitOfWork.UnitOfWork;
		}
	}
}
