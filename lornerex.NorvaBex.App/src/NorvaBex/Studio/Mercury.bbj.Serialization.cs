/*
 * Reinterprets memory without copying: one helper views a value as a read-only span of another
 * element type, the other retypes a reference and offsets it.
 */
using System;

namespace NorvaBex.Studio;

internal sealed class __Span
{
	internal static ReadOnlySpan<TTo> AsReadOnlySpan<TFrom, TTo>(in TFrom buffer, int c)
	{
		return System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(ref System.Runtime.CompilerServices.Unsafe.As<TFrom, TTo>(ref System.Runtime.CompilerServices.Unsafe.AsRef(in buffer)), c);
	}

	internal static ref TTo Add<TFrom, TTo>(ref TFrom c, int g)
	{
		return ref System.Runtime.CompilerServices.Unsafe.Add(ref System.Runtime.CompilerServices.Unsafe.As<TFrom, TTo>(ref c), g);
	}
}
