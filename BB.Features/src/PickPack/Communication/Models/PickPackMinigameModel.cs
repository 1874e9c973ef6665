/*
 * Full state of one pick-pack minigame: id and recompletion number, theme names, expiration,
 * inventory, pack list, album, whether to show the initial popups, the highest available pack id
 * and feature models. Every member except Packs is readonly. Packs has a public setter, so the
 * pack list can be swapped without rebuilding the model. The inventory, stage and sticker objects
 * held here keep their own mutable state. RecompletionModel embeds a second, refreshed instance of
 * this model.
 */
using System;
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.PickPack.Communication.Dtos.GetData;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;

namespace BB.Features.PickPack.Communication.Models
{
    internal class PickPackMinigameModel
    {
        public readonly int Id;
        public readonly int RecompletionNumber;
        public readonly string ThemeName;
        public readonly string StickersThemeName;
        public readonly DateTime ExpirationDate;
        public readonly InventoryModel Inventory;
        public readonly AlbumModel Album;
        public readonly bool ShowInitialPopups;
        public readonly int MaxAvailablePackId;
        public readonly IReadOnlyList<FeatureModel> Features;
		
        public PickPackMinigameModel(int id,
							   int maxAvailablePackId,
                               int recompletionNumber,
                               string themeName,
							   string stickersThemeName,
							   DateTime expirationDate,
                               InventoryModel inventory,
							   IReadOnlyList<PackModelBase> packs,
                               AlbumModel album,
                               bool showInitialPopups,
							   IReadOnlyList<FeatureModel> features)
        {
            MaxAvailablePackId = maxAvailablePackId;
            Id = id;
            RecompletionNumber = recompletionNumber;
            ThemeName = themeName;
			StickersThemeName = stickersThemeName;
			ExpirationDate = expirationDate;
            Inventory = inventory;
            Packs = packs;
            Album = album;
            ShowInitialPopups = showInitialPopups;
            Features = features;
        }
	    /// <summary>
	    /// Declared after the constructor but assigned in it like the readonly fields; setting it
	    /// replaces the whole list reference.
	    /// </summary>
	    public IReadOnlyList<PackModelBase> Packs { get; set; }
    }
}
