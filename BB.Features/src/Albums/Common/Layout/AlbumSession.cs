/*
 * Holds per-album state shared by the layout: the album id, the user name, the latest album data
 * and the crafting inflow taken from it. Setting Album refreshes CraftingInflow and then raises
 * DataChanged, so subscribers see the new values. It also remembers which completion celebrations
 * were shown, as per-set bit flags for each page and one flag for the album animation.
 */
using System;
using System.Collections.Generic;
using BB.Features.Albums.Common.Communication;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout
{
	internal class AlbumSession
	{
		/// <summary>
		/// Every stored entry starts with the None bit, so checking a page other than Main or Set
		/// matches any set that has been marked at all.
		/// </summary>
		[Flags]
		private enum CompletionFlag
		{
			None = 1,
			MainPage = 2,
			SetPage = 4
		}

		/// <summary>
		/// Starts with an empty handler so it can be raised with no subscribers.
		/// </summary>
		public event Action DataChanged = () => { };

		public readonly int AlbumId;
		public readonly string UserName;

		private readonly Dictionary<int, CompletionFlag> _setCompletionFlags;

		private Album _album;
		private bool _haveSeenAlbumCompletedAnimation;

		public AlbumSession(int albumId, string userName)
		{
			AlbumId = albumId;
			UserName = userName;
			_setCompletionFlags = new Dictionary<int, CompletionFlag>();
		}

		public CraftingDto CraftingInflow { get; set; }

		public Album Album
		{
			get
			{
				return _album;
			}
			set
			{
				_album = value;
				CraftingInflow = value.inflow.crafting;
				DataChanged();
			}
		}

		public CompletionState AlbumCompletion
		{
			get
			{
				// JustCompleted is reported only until MarkUserSeenAlbumCompletedAnimation is
				// called; after that the same server state reads as Completed.
				if (Album.completions.album == CompletionState.JustCompleted)
				{
					if (!_haveSeenAlbumCompletedAnimation)
					{
						return CompletionState.JustCompleted;
					}

					return CompletionState.Completed;
				}

				return Album.completions.album;
			}
		}

		public bool IsRecompleteEnabled => Album.recompletion != null;

		public bool CanRecomplete => IsRecompleteEnabled && Album.recompletion.is_enabled;

		/// <summary>
		/// Reads recompletion without a null check, so IsRecompleteEnabled must be true first.
		/// </summary>
		public int RecompleteRound => Album.recompletion.round;

		/// <summary>
		/// Example: marking set 5 on Main stores None|MainPage = 3. A later check for Set tests 3
		/// &amp; 4 = 0 and returns false.
		/// </summary>
		public void MarkSetCompletion(int setId, AlbumPage page)
		{
			if (!_setCompletionFlags.ContainsKey(setId))
			{
				_setCompletionFlags[setId] = CompletionFlag.None;
			}

			_setCompletionFlags[setId] |= ResolveCompletionFlag(page);
		}

		public bool IsSetCompletionMarked(int setId, AlbumPage page)
		{
			if (_setCompletionFlags.TryGetValue(setId, out var flags))
			{
				var flag = ResolveCompletionFlag(page);
				return (flags & flag) == flag;
			}

			return false;
		}

		public void MarkUserSeenAlbumCompletedAnimation()
		{
			_haveSeenAlbumCompletedAnimation = true;
		}

		private static CompletionFlag ResolveCompletionFlag(AlbumPage page)
		{
			switch (page)
			{
				case AlbumPage.Main:
					return CompletionFlag.MainPage;

				case AlbumPage.Set:
					return CompletionFlag.SetPage;

				default:
					return CompletionFlag.None;
			}
		}
	}
}
