/*
 * Holds a time span tagged with a driver document type as an immutable value that compares equal
 * when all three members match; its text form is "DocumentInterval { From = ..., To = ..., Type =
 * ... }".
 */
using System.Text;

namespace lornerex.NorvaBex.Reports.Data;

using lornerex.NorvaBex.API.Interface;

public readonly record struct DocumentInterval( DateTime From, DateTime To, DriverDocumentType Type ) {
  public override string ToString() {
    var builder = new StringBuilder();
    builder.Append( nameof( DocumentInterval ) );
    builder.Append( " {" );
    // Print always returns true, so one space always separates the last member from the closing
    // brace.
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
    builder.Append( nameof( Type ) );
    builder.Append( " = " );
    builder.Append( Type.ToString() );
    return true;
  }
}
