/*
 * Holds a span during which a named regulation applies, with a time zone identifier and a scope,
 * as an immutable value compared member by member; ToString writes the five members in declaration
 * order between braces.
 */
using System.Text;

namespace lornerex.NorvaBex.Reports.Data;

using lornerex.NorvaBex.API.Interface;

public readonly record struct RegulationPeriod( DateTime From, DateTime To, string RegulationName, string TimeZoneID, RegulationScope Scope ) {
  public override string ToString() {
    var builder = new StringBuilder();
    builder.Append( nameof( RegulationPeriod ) );
    builder.Append( " {" );
    if ( Print( builder ) ) {
      builder.Append( ' ' );
    }
    builder.Append( '}' );
    return builder.ToString();
  }
  private bool Print( StringBuilder builder ) {
    builder.Append( nameof( From ) );
    builder.Append( " = " );
    builder.Append( From.ToString() );
    builder.Append( ", " );
    builder.Append( nameof( To ) );
    builder.Append( " = " );
    builder.Append( To.ToString() );
    builder.Append( ", " );
    builder.Append( nameof( RegulationName ) );
    builder.Append( " = " );
    // Strings are appended as they are, so a null RegulationName or TimeZoneID adds nothing after
    // " = ", while the value-type members go through ToString.
    builder.Append( RegulationName );
    builder.Append( ", " );
    builder.Append( nameof( TimeZoneID ) );
    builder.Append( " = " );
    builder.Append( TimeZoneID );
    builder.Append( ", " );
    builder.Append( nameof( Scope ) );
    builder.Append( " = " );
    builder.Append( Scope.ToString() );
    return true;
  }
}
