namespace ShellCore;

/// <summary>Which of a driver's evaluation errors the error page shows: solved, open errors, unknown.</summary>
internal enum DriverErrorKind
{
	쯒,
	쯚,
	쮉
}
