/*
 * Downloads the remote bundles for a small window of map sections around a starting index before
 * the map is shown. The bingo and slots enumerators supply the section list, and the position
 * provider picks the starting index from a city id and the user's level. The window is then fitted
 * inside the list and fetched one section at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Bingo;
using BB.App.Map.Slots;
using BB.Features.Communication;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.App.Map.Sections
{
	public class MapInitialLoader : IMapInitialLoader
	{
		/// <summary>
		/// The window spans the start index plus two more sections, three in all when the list is
		/// long enough.
		/// </summary>
		private const int TopIndexOffset = 2;

		private readonly IMapSectionEnumerator _bingoMapSectionEnumerator;
		private readonly IMapSectionEnumerator _slotsMapSectionEnumerator;
		private readonly IMapInitialPositionProvider _initialPositionProvider;
		private readonly GameSession _gameSession;

		private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;

		public MapInitialLoader(BingoMapSectionEnumerator bingoMapSectionEnumerator,
								SlotsMapSectionEnumerator slotsMapSectionEnumerator,
								IMapInitialPositionProvider initialPositionProvider,
								GameSession gameSession,
								IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
		{
			_bingoMapSectionEnumerator = bingoMapSectionEnumerator;
			_slotsMapSectionEnumerator = slotsMapSectionEnumerator;
			_initialPositionProvider = initialPositionProvider;
			_gameSession = gameSession;
			_downloadRemoteResourceCommand = downloadRemoteResourceCommand;
		}

		public Task<LoadResult> LoadBingoSectionsAsync()
		{
			return LoadSectionsAsync(_bingoMapSectionEnumerator, _initialPositionProvider);
		}

		public Task<LoadResult> LoadSlotSectionsAsync()
		{
			return LoadSectionsAsync(_slotsMapSectionEnumerator, _initialPositionProvider);
		}

		public Task<LoadResult> LoadSectionsAsync(MapType mapType, int cityId)
		{
			var mapSectionEnumerator = mapType == MapType.Bingo ? _bingoMapSectionEnumerator : _slotsMapSectionEnumerator;
			return LoadSectionsAsync(cityId, mapSectionEnumerator, _initialPositionProvider);
		}

		private Task<LoadResult> LoadSectionsAsync(IMapSectionEnumerator mapSectionEnumerator, IMapInitialPositionProvider initialPositionProvider)
		{
			var mapSectionData = mapSectionEnumerator.GetSections();
			var bottomIndex = initialPositionProvider.GetMapIndex(0, _gameSession.UserInventory.LevelInfo.Level, mapSectionData);
			return LoadSectionInternalAsync(bottomIndex, mapSectionData);
		}

		private Task<LoadResult> LoadSectionsAsync(int cityId, IMapSectionEnumerator mapSectionEnumerator, IMapInitialPositionProvider initialPositionProvider)
		{
			var mapSectionData = mapSectionEnumerator.GetSections();
			var bottomIndex = initialPositionProvider.GetMapIndex(cityId, _gameSession.UserInventory.LevelInfo.Level, mapSectionData);
			return LoadSectionInternalAsync(bottomIndex, mapSectionData);
		}

		private async Task<LoadResult> LoadSectionInternalAsync(int bottomIndex, IReadOnlyList<MapSectionData> mapSectionData)
		{
			// Starting one section below the chosen index keeps one section below it loaded. The
			// clamp stops the window going under zero.
			bottomIndex = Math.Max(0, bottomIndex - 1);
			var topSectionIndex = mapSectionData.Count - 1;
			var currentTopIndex = bottomIndex + TopIndexOffset;

			// A window that passes the last section is shifted down instead of shrunk. With 10
			// sections and a chosen index of 9, bottom becomes 8 and top 10, so the overflow of 1
			// gives 7 to 9. With 2 sections the result is 0 to 1, and with an empty list top
			// becomes -1 and the loop downloads nothing, which counts as success.
			if (currentTopIndex > topSectionIndex)
			{
				var topIndexOverflow = currentTopIndex - topSectionIndex;
				currentTopIndex = topSectionIndex;

				bottomIndex -= topIndexOverflow;
				bottomIndex = Math.Max(0, bottomIndex);
			}

			Exception exception = null;
			for (var i = bottomIndex; i <= currentTopIndex; i++)
			{
				// Downloads run sequentially and use CancellationToken.None, so they cannot be
				// cancelled from here.
				var success = await _downloadRemoteResourceCommand.DownloadAsync(mapSectionData[i].Bundle, DownloadSettings.Default, CancellationToken.None);
				if (!success)
				{
					// The first failure stops the loop. If the command reports no error, a generic
					// AppException is used instead.
					exception = _downloadRemoteResourceCommand.Error ?? new AppException("Map section load failed");
					break;
				}
			}

			return exception == null ? new LoadResult() : new LoadResult(exception);
		}
	}
}
