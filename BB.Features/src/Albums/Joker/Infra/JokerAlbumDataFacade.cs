/*
 * Keeps the latest album response as two lookups: set id to set name, and sticker id to a sticker
 * view model. Each SetData call clears both lookups and rebuilds them.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;
using Core.Utils;
using BB.Utils;

namespace BB.Features.Albums.Joker.Infra
{
    internal class JokerAlbumDataFacade : IJokerAlbumDataFacade
    {
	    private readonly Dictionary<int, string> _setNames;
	    private readonly Dictionary<int, StickerViewModel> _stickerViewModels;

	    private GetDataResponse _response;
	    
	    public JokerAlbumDataFacade()
	    {
		    _setNames = new Dictionary<int, string>();
		    _stickerViewModels = new Dictionary<int, StickerViewModel>();
	    }

	    public void SetData(int albumId, GetDataResponse response)
	    {
		    _response = response;

		    // A null album_stickers is treated as empty. A sticker_id repeated in it makes
		    // ToDictionary throw.
		    var stickersAmounts = (response.album_stickers ?? Array<AlbumSticker>.Empty).ToDictionary(s => s.sticker_id, s => s);
		    var albumModel = response.album.sets.Select(s => s.ToModel()).ToArray(response.album.sets.Length);
		    
		    _setNames.Clear();
		    // Dictionary.Add throws if two sets share a SetId.
		    albumModel.ForEach(s => _setNames.Add(s.SetId, s.Name));
		    
		    _stickerViewModels.Clear();
		    foreach (var set in albumModel)
		    {
			    for (var i = 0; i < set.Stickers.Length; i++)
			    {
				    var sticker = set.Stickers[i];
				    // A sticker with no amount entry ends up with Amount 0 and IsNew false.
				    stickersAmounts.TryGetValue(sticker.sticker_id, out var stickerAmount);
				    // Index is the sticker's position inside its set, and StickerIndex is the
				    // server's value. If a sticker id appears twice, the later one overwrites the
				    // earlier.
				    _stickerViewModels[sticker.sticker_id] = new StickerViewModel
				    {
					    Id = sticker.sticker_id,
					    Amount = stickerAmount?.amount ?? 0,
					    SetId = set.SetId,
					    Description = sticker.description,
					    Rarity = sticker.rarity_tier,
					    Index = i,
					    Name = sticker.name,
					    AlbumId = albumId,
					    IsNew = stickerAmount?.is_new ?? false,
					    StickerIndex = sticker.index,
					    IsTradable = sticker.is_tradable
				    };
			    }
		    }
	    }

	    public StickerViewModel GetStickerModel(int stickerId)
	    {
		    // The dictionary indexer throws KeyNotFoundException for an id that the last SetData
		    // did not load.
		    return _stickerViewModels[stickerId];
	    }

	    public IEnumerable<StickerViewModel> GetAllStickers()
	    {
		    return _stickerViewModels.Values;
	    }

	    public string GetSetNameById(int setId)
	    {
		    if (!_setNames.TryGetValue(setId, out var setName))
		    {
			    return string.Empty;
		    }

			return setName;
	    }
    }
}
