/*
 * Tachograph card generation, with Undefined as the zero default.
 */
namespace lornerex.NorvaBex.API.Interface;

public enum TachoCardGeneration
{
	Undefined = 0,
	G1 = 1,
	G2 = 2
}
