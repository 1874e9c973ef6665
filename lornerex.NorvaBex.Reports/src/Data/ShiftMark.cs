/*
 * Marks one instant as either a shift beginning or a shift end, with a nation and a
 * NationAndRegionSource value, as an immutable value; ToString lists the four members in
 * declaration order between braces.
 */
using System.Text;

namespace lornerex.NorvaBex.Reports.Data;

using lornerex.NorvaBex.API.Interface;

public readonly record struct ShiftMark( DateTime Time, bool IsBegin, Nation Nation, NationAndRegionSource Source ) {
  public override string ToString() {
    var builder = new StringBuilder();
    builder.Append( nameof( ShiftMark ) );
    builder.Append( " {" );
    if ( Print( builder ) ) {
      builder.Append( ' ' );
    }
    builder.Append( '}' );
    return builder.ToString();
  }
  private bool Print( StringBuilder builder ) {
    builder.Append( nameof( Time ) );
    builder.Append( " = " );
    builder.Append( Time.ToString() );
    builder.Append( ", " );
    builder.Append( nameof( IsBegin ) );
    builder.Append( " = " );
    // bool.ToString() yields "True" or "False", so IsBegin prints capitalised.
    builder.Append( IsBegin.ToString() );
    builder.Append( ", " );
    builder.Append( nameof( Nation ) );
    builder.Append( " = " );
    builder.Append( Nation.ToString() );
    builder.Append( ", " );
    builder.Append( nameof( Source ) );
    builder.Append( " = " );
    builder.Append( Source.ToString() );
    return true;
  }
}
