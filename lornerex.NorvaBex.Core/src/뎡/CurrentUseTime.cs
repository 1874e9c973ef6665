/*
 * Adds nothing to 돛.뎬; the subclass only gives that type a separate name.
 */
using lornerex.NorvaBex.Tools;

namespace 뎡;

class CurrentUseTime : 돛.뎬
{
}
