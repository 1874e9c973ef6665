/*
 * Holds a shift as three instants (start, rest start and end) plus the name of the regulation it
 * falls under, as an immutable value; the type itself imposes no ordering between the three
 * instants.
 */
using System.Text;

namespace lornerex.NorvaBex.Reports.Data;

using lornerex.NorvaBex.API.Interface;

public readonly record struct Shift( DateTime From, DateTime RestBegin, DateTime To, string RegulationName ) {
  public override string ToString() {
    var builder = new StringBuilder();
    builder.Append( nameof( Shift ) );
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
    // DateTime.ToString() uses the current culture, so the same shift can print differently under
    // different culture settings.
    builder.Append( From.ToString() );
    builder.Append( ", " );
    builder.Append( nameof( RestBegin ) );
    builder.Append( " = " );
    builder.Append( RestBegin.ToString() );
    builder.Append( ", " );
    builder.Append( nameof( To ) );
    builder.Append( " = " );
    builder.Append( To.ToString() );
    builder.Append( ", " );
    builder.Append( nameof( RegulationName ) );
    builder.Append( " = " );
    builder.Append( RegulationName );
    return true;
  }
}
