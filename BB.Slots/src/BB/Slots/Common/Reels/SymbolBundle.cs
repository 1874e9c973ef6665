/*
 * Gathers one symbol's loaded nodes, sounds and lookup data into a single read-only record, which
 * SeparateSymbolWrapper fills.
 */
using BB.Features.Reels.Symbols;
using BB.Slots.Common.Sounds;

namespace BB.Slots.Common.Reels
{
	public class SymbolBundle
	{
		public readonly string Label;
		public readonly int DrawOrder;
		public readonly int[] MappedIds;

		public readonly SymbolNode StaticNode;
		public readonly SymbolNode AnimatedNode;
		public readonly ISlotSound Sound;
		public readonly ISlotSound HitSound;
		public readonly EnumerationSymbol EnumerationInfo;
		public readonly SymbolDescription Description;

		public SymbolBundle (string label, int drawOrder, int[] mappedIds,
			SymbolNode staticNode, SymbolNode animatedNode, ISlotSound sound, ISlotSound hitSound,
			EnumerationSymbol enumerationInfo, SymbolDescription description)
		{
			DrawOrder = drawOrder;
			StaticNode = staticNode;
			AnimatedNode = animatedNode;
			Sound = sound;
			HitSound = hitSound;
			EnumerationInfo = enumerationInfo;
			Description = description;
			Label = label;
			MappedIds = mappedIds;
		}

		/// <summary>
		/// True only for a symbol that has a static node, fills one cell and is not bonus, wild,
		/// special or free. For example, a plain 1x1 symbol with a loaded static view qualifies.
		/// </summary>
		public bool IsCorrectionSymbol
		{
			get { return StaticNode != null && Description.IsSingle && !Description.IsBonus && !Description.IsWild && !Description.IsSpecial && !Description.IsFree; }
		}

		public override string ToString()
		{
			return $"Label: {Label}";
		}
	}
}
