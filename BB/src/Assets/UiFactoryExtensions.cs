using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Utils;

namespace BB.Assets
{
	public static class UiFactoryExtensions
	{
		/// <summary>
		/// The form the inventory's dauber grid calls (visible:, the factory's initialize).
		/// </summary>
		public static TView Create<TView>(this IUiFactory uiFactory, bool visible) where TView : IContentView
		{
			return uiFactory.Create<TView>(initialize: visible);
		}

		/// <summary>
		/// BB.Bingo's CommunalSymbol views factory asks for a view it manages itself (pooled): manageable is
		/// whether the view is initialized on creation.
		/// </summary>
		public static TView Create<TView>(this IUiFactory uiFactory, string path, bool manageable) where TView : IContentView
		{
			return uiFactory.Create<TView>(path, initialize: manageable);
		}

		public static Task<OperationResult<TView>>
			CreateOrDisposeAsync<TView>(this IUiFactory uiFactory, string path, CancellationToken token)
			where TView : IContentView
		{
			return CreateOrDisposeAsync<TView>(() => uiFactory.Create<TView>(path), token);
		}

		public static Task<OperationResult<TView>>
			CreateOrDisposeAsync<TView>(this IUiFactory uiFactory, CancellationToken token)
			where TView : IContentView
		{
			return CreateOrDisposeAsync<TView>(() => uiFactory.Create<TView>(), token);
		}

		/// <summary>
		/// The map's forms (instant:, inStack:): the view is created and initialized at once, as
		/// Create&lt;TView&gt;() does; this factory keeps no stack of views. The bingo room's forms
		/// (withSpawn:, lazy:): the view's scene is spawned (initialized) unless asked for lazily. The
		/// friends panel's form (registerToInputBlocker:): this factory keeps no input blocker. The
		/// pre-game rack's bundle pool's form (makeVisible:), as visible: above.
		/// </summary>
		public static TView Create<TView>(this IUiFactory uiFactory, bool instant = false, bool inStack = false,
			bool withSpawn = true, bool lazy = false, bool registerToInputBlocker = false, bool makeVisible = true)
			where TView : IContentView
		{
			return uiFactory.Create<TView>(withSpawn && !lazy && makeVisible);
		}

		/// <summary>
		/// Builds the view on a background thread. If cancellation was requested by the time it
		/// finishes, the view is disposed so it does not leak.
		/// </summary>
		private static async Task<OperationResult<TView>> CreateOrDisposeAsync<TView>(Func<TView> createFunc,
			CancellationToken token) where TView : IContentView
		{
			var result = await AsyncOps.TryOnBackgroundThread<TView>(createFunc, token);

			if (result.IsCompleted)
			{
				var view = result.Result;
				if (token.IsCancellationRequested)
					view.Dispose();
				else
					return new OperationResult<TView>(view);
			}

			// An empty result covers both failure and cancellation.
			return new OperationResult<TView>();
		}
	}
}
