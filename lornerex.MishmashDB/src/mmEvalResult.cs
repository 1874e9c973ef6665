namespace lornerex.MishmashDB;

internal enum mmEvalResult
{
	TRUE = 0,     // All conditions were evaluated successfully. 
	FALSE = 1,    // All conditions were evaluated successfully.  (result was false)
	/// <summary>
	/// Distinct from FALSE, so a missing value is not reported as a false comparison.
	/// </summary>
	SKIP = 2,     // A conditon references a value that does not exist. 
}
