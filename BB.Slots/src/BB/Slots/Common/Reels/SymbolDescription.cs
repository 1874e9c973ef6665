/*
 * Holds a symbol's ids, size and names, and works out its category flags once in the constructor.
 * The flags come from the label prefix, the span and a fixed table of special ids. ChildIds is the
 * only mutable part and starts empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Slots.Common.Reels
{
	public class SymbolDescription
	{
		public readonly int SymbolId;
		public readonly int GroupId;
		public readonly int SoundId;
		public readonly int ColumnSpan;
		public readonly int RowSpan;
		public readonly string Label;
		public readonly string InstanceName;
		public readonly string AnticipationInstanceName;
		public readonly bool IsSingle;
		public readonly bool IsWild;
		public readonly bool IsBonus;
		public readonly bool IsFree;
		public readonly bool IsSpecial;
		public readonly bool IsRewardSymbol;
		public readonly bool IsStacked;

		public List<int> ChildIds { get; set; }

		private const int SymbolMystery = 15;
		private const int SymbolMystery2 = 38;
		private const int SymbolSuperstack = 16;
		private const int SymbolSuperstack2 = 37;
		private const int SymbolOverlayBlank = 50;
		private const int SymbolSticky = 51;

		/// <summary>
		/// This is an instance field, so each description carries its own copy of the table.
		/// IsSpecial is true when symbolId equals any entry.
		/// </summary>
		private readonly int[] _specialSymbols = {SymbolMystery, SymbolMystery2, SymbolSuperstack, SymbolSuperstack2, SymbolOverlayBlank, SymbolSticky};

		public SymbolDescription (int symbolId, int groupId, int soundId, int columnSpan, int rowSpan, string label, string instanceName,
			string anticipationInstanceName, bool isWild, bool isRewardSymbol, bool isStacked)
		{
			ChildIds = new List<int>();

			SymbolId = symbolId;
			GroupId = groupId;
			SoundId = soundId;
			ColumnSpan = columnSpan;
			RowSpan = rowSpan;
			Label = label;
			InstanceName = instanceName;
			AnticipationInstanceName = anticipationInstanceName;

			// Single means exactly one cell, so a 2x1 or 1x3 symbol is not single.
			IsSingle = ColumnSpan == 1 && RowSpan == 1;
			// The prefix checks ignore case, so a label such as wild_x counts as wild even when
			// isWild is false. The label must not be null, because StartsWith is called on it.
			IsWild = isWild || label.StartsWith("WILD", StringComparison.OrdinalIgnoreCase);
			IsBonus = label.StartsWith("BONUS", StringComparison.OrdinalIgnoreCase);
			IsFree = label.StartsWith("FREE", StringComparison.OrdinalIgnoreCase);
			IsSpecial = _specialSymbols.Any(id => id == symbolId);
			IsRewardSymbol = isRewardSymbol;
			IsStacked = isStacked;
		}

		public override string ToString()
		{
			return $"{nameof (SymbolId)}: {SymbolId}, {nameof (Label)}: {Label}, {nameof (InstanceName)}: {InstanceName}";
		}
	}
}
