/*
 * Maps smiley data from the service into SmileyModel. It also turns a model into a glyph model
 * whose width ratio comes from the size category. The dto's wide code picks the size and the size
 * picks the ratio. For example, wide 1 gives Wide, which gives ratio 2.
 */
using BB.Features.Chat.Messages.Views.GlyphMap;
using BB.Features.Chat.Models;
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.Chat.Converters
{
	public static class SmileyModelConverter
	{
		public static SmileyModel ToSmileyModel(this SmileyDto dto)
		{
			return new SmileyModel()
			{
				Id = dto.id,
				Size = ResolveSize(dto),
				Price = dto.price,
				Level = dto.level,
				Code = dto.code,
				CreditPrice = dto.credit_price,
				IsSystem = dto.system
			};
		}

		public static SmileyGlyphModel ToGlyphModel(this SmileyModel model)
		{
			var ratio = ResolveRatio(model.Size);
			return new SmileyGlyphModel(model.Id, ratio);
		}

		private static SmileySize ResolveSize(SmileyDto dto)
		{
			// Codes 0, 2 and 3 have their own sizes; 1 and every other value fall through to Wide.
			switch (dto.wide)
			{
				case 0: return SmileySize.Narrow;
				case 2: return SmileySize.SystemWide;
				case 3: return SmileySize.LogoWide;
				default: return SmileySize.Wide;
			}
		}

		private static float ResolveRatio(SmileySize size)
		{
			// Narrow and any unlisted size get ratio 1.
			switch (size)
			{
				case SmileySize.Wide:
					return 2;
				case SmileySize.SystemWide:
					return 3;
				case SmileySize.LogoWide:
					return 4.2f;
				default:
					return 1;
			}
		}
	}
}
