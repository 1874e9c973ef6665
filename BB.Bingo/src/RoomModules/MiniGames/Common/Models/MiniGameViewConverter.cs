/*
 * Reads a JSON string whose content is a nested array and keeps the first entry of each group, so
 * [["a","b"],[],["c"]] becomes ["a",null,"c"]. An empty or null string yields null.
 */
using System;

using BB.Features.Communication.Converters;
using BB.Utils;

using Newtonsoft.Json;

namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
  internal class MiniGameViewConverter : ReadOnlyJsonConverter
  {
    public override object ReadJson( JsonReader reader, Type objectType, object existingValue,
      JsonSerializer serializer )
    {
      var json = serializer.Deserialize<string>( reader );
      if ( string.IsNullOrEmpty( json ) )
        return null;

      // Wrapping the array in an object lets it bind to ViewInternal's string[][] field.
      var view = JsonConvert.DeserializeObject<ViewInternal>( "{\"view\":" + json + "}" );

      var result = new string[ view.view.Length ];
      for ( int i = 0; i < result.Length; i++ )
      {
        var group = view.view[ i ];
        if ( group.Any() )
          result[ i ] = group[ 0 ];
      }

      return result;
    }

    public override bool CanConvert( Type objectType )
    {
      return true;
    }

    private sealed class ViewInternal
    {
      public string[][] view;
    }
  }
}
