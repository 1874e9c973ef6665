/*
 * Settings response: values keyed by setting name, each held as an untyped object.
 */
using System.Collections.Generic;

namespace BB.Features.Communication.GameSettings.Dto
{
  public class GameSettingsResponse
  {
    public Dictionary<string, object> values;
  }
}
