/*
 * Holds a span of time tied to one nation as an immutable value with member-wise equality;
 * ToString renders it as "StateInterval { From = ..., To = ..., Nation = ... }".
 */
using System.Text;

namespace lornerex.NorvaBex.Reports.Data;

using lornerex.NorvaBex.API.Interface;

public readonly record struct StateInterval( DateTime From, DateTime To, Nation Nation ) {
  public override string ToString() {
    var builder = new StringBuilder();
    builder.Append( nameof( StateInterval ) );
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
    builder.Append( nameof( Nation ) );
    builder.Append( " = " );
    // For defined values, enum ToString prints the member name rather than the underlying number.
    builder.Append( Nation.ToString() );
    return true;
  }
}
