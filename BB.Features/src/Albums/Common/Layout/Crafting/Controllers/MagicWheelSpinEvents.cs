/*
 * Events for the magic wheel: a spin request carrying the key and stickers sent to the spin API,
 * and a bubbled result holding the outcome and the server response, which is null when no response
 * was received.
 */
using System.Collections.Generic;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;

namespace BB.Features.Albums.Common.Layout.Crafting.Controllers
{
	public class MagicWheelSpinEvent : AsyncEvent
	{
		public readonly string Key;
		public readonly IReadOnlyList<AlbumSticker> Stickers;

		public MagicWheelSpinEvent(string key, IReadOnlyList<AlbumSticker> stickers)
		{
			Key = key;
			Stickers = stickers;
		}
	}

	public class MagicWheelSpinResultEvent : IEvent
	{
		public readonly MagicWheelSpinResult SpinResult;
		public readonly GetCraftingDataResponse CraftingData;

		public MagicWheelSpinResultEvent(MagicWheelSpinResult spinResult, GetCraftingDataResponse craftingData)
		{
			SpinResult = spinResult;
			CraftingData = craftingData;
		}
	}
}
