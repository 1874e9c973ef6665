/*
 * Captures the garden's state at one moment: readiness flags, the next watering time, tooltip
 * flags derived in the constructor, and a map from impression names to on/off values. It
 * implements value equality so two snapshots can be compared field by field. NextWateringTime is
 * left out of both Equals and GetHashCode, so snapshots that differ only in that time count as
 * equal. IsImpressionActive reads the map and treats a null map or a missing key as inactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt;

namespace BB.Features.Chef.Domain.Models
{
	public class ChefGardenStatusModel : IEquatable<ChefGardenStatusModel>
	{
		public readonly bool IsReadyForCollecting;
		public readonly bool IsReadyForWatering;
		public readonly DateTime NextWateringTime;

		public readonly bool ShouldShowTutorialTooltips;
		public readonly bool ShouldShowFirstSeedReadyForWateringTooltip;
		public readonly bool ShouldShowReadyForCollectingTooltip;
		
		public readonly int ReadyToCollectIngredients;
		public readonly bool IsReadyForPlanting;

		public readonly Dictionary<string, bool> Impressions;

		public ChefGardenStatusModel(bool isReadyForCollecting, bool isReadyForWatering, long nextWateringTimestamp, 
			DateTime serverTimeNow, bool shouldShowTutorialTooltips, int readyToCollectIngredients, bool isReadyForPlanting, 
			Dictionary<string, bool> impressions)
		{
			IsReadyForCollecting = isReadyForCollecting;
			IsReadyForWatering = isReadyForWatering;
			// The raw timestamp becomes a DateTime taken relative to the given server time, via
			// the ToServerAdjustedDateTime extension.
			NextWateringTime = nextWateringTimestamp.ToServerAdjustedDateTime(serverTimeNow);
			ShouldShowTutorialTooltips = shouldShowTutorialTooltips;
			// Each tooltip flag is true only when tutorial tooltips are on and the matching
			// readiness flag is set.
			ShouldShowFirstSeedReadyForWateringTooltip = ShouldShowTutorialTooltips && IsReadyForWatering;
			ShouldShowReadyForCollectingTooltip = ShouldShowTutorialTooltips && isReadyForCollecting;
			ReadyToCollectIngredients = readyToCollectIngredients;
			IsReadyForPlanting = isReadyForPlanting;
			Impressions = impressions;
		}

		public bool Equals(ChefGardenStatusModel other)
		{
			if (other is null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// Compares every field except NextWateringTime. Impressions match when both are null,
			// or when both yield equal key/value pairs in the same enumeration order, since
			// SequenceEqual compares position by position.
			return IsReadyForCollecting == other.IsReadyForCollecting &&
				   IsReadyForWatering == other.IsReadyForWatering &&
				   ShouldShowTutorialTooltips == other.ShouldShowTutorialTooltips &&
				   ShouldShowFirstSeedReadyForWateringTooltip == other.ShouldShowFirstSeedReadyForWateringTooltip &&
				   ShouldShowReadyForCollectingTooltip == other.ShouldShowReadyForCollectingTooltip &&
				   ReadyToCollectIngredients == other.ReadyToCollectIngredients &&
				   IsReadyForPlanting == other.IsReadyForPlanting &&
				   ((Impressions is null && other.Impressions is null) ||
					(Impressions != null && other.Impressions != null && Impressions.SequenceEqual(other.Impressions)));
		}

		public override bool Equals(object obj)
		{
			if (obj is null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }
			if (obj.GetType() != GetType()) { return false; }

			return Equals((ChefGardenStatusModel)obj);
		}

		public override int GetHashCode()
		{
			// Combines the same fields as Equals with the multiply-by-397-then-XOR pattern.
			// Impressions pairs are folded in enumeration order, and a null map contributes 0, so
			// equal snapshots get equal hashes.
			return (((((((((((IsReadyForCollecting.GetHashCode() * 397) ^ IsReadyForWatering.GetHashCode()) * 397) ^
							ShouldShowTutorialTooltips.GetHashCode()) * 397) ^
						ShouldShowFirstSeedReadyForWateringTooltip.GetHashCode()) * 397) ^
					ShouldShowReadyForCollectingTooltip.GetHashCode()) * 397) ^ ReadyToCollectIngredients.GetHashCode()) *
				   397 ^ IsReadyForPlanting.GetHashCode()) * 397 ^ (Impressions != null ? Impressions.Aggregate(0, (h, p) => (h * 397) ^ p.GetHashCode()) : 0);
		}

		public bool IsImpressionActive(string impression)
		{
			// Returns false when the map is null or the key is absent; otherwise returns the
			// stored flag.
			return Impressions != null &&
					Impressions.TryGetValue(impression, out var isActive) &&
					isActive;
		}
	}
}
