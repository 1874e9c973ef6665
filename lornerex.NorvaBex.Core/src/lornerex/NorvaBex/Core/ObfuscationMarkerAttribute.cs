/*
 * An attribute with no members, usable only as a marker on the code it is applied to.
 */
using System;

namespace lornerex.NorvaBex.Core {
 internal class ObfuscationMarkerAttribute: Attribute
 {
 }
}
