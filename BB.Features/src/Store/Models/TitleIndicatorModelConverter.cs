/*
 * Maps a title indicator DTO field by field into a read-only model holding whether to show the
 * extra percent and its text exactly as received.
 */
using BB.Features.Store.Communication.Dtos;

namespace BB.Features.Store.Models
{
  public class TitleIndicatorModel
  {
    public readonly bool ShowExtraPercent;
    public readonly string ExtraPercent;

    public TitleIndicatorModel(bool showExtraPercent, string extraPercent)
    {
      ShowExtraPercent = showExtraPercent;
      ExtraPercent = extraPercent;
    }
  }

  public class TitleIndicatorModelConverter : ITitleIndicatorModelConverter
  {
    public TitleIndicatorModel Convert(TitleIndicatorDto dto)
    {
      return new TitleIndicatorModel(dto.show_extra_percent, dto.extra_percent);
    }
  }
}
