/*
 * Records a registration being used over a span of time together with a Km figure, as an immutable
 * value that compares equal when all four members match; ToString lists the members in declaration
 * order between braces.
 */
using System.Text;

namespace lornerex.NorvaBex.Reports.Data;

public readonly record struct VehicleUse( DateTime From, DateTime To, string Registration, long Km ) {
  public override string ToString() {
    var builder = new StringBuilder();
    builder.Append( nameof( VehicleUse ) );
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
    builder.Append( nameof( Registration ) );
    builder.Append( " = " );
    builder.Append( Registration );
    builder.Append( ", " );
    builder.Append( nameof( Km ) );
    builder.Append( " = " );
    // long.ToString() uses the general format with no group separators, so a Km of 1200 prints as
    // "1200".
    builder.Append( Km.ToString() );
    return true;
  }
}
