/*
 * Resource variant selector. Default is zero, so an unset value picks Default.
 */
namespace BB.Features.Coloring.Common.Resources;

internal enum ColoringResourceType
{
	Default = 0,
	Compressed
}
