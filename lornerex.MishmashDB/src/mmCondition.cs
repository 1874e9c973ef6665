namespace lornerex.MishmashDB;

/// <summary>
/// A field reference "alias.property.path" (or "property.path" for the last aliased node).
/// </summary>
public class mmField
{
	public string Name { get; }
	public mmField(string fieldNameWithAlias) { Name = fieldNameWithAlias ?? throw new ArgumentNullException(nameof(fieldNameWithAlias)); }
	public string? Alias => Name.Contains('.') ? Name.Split('.', 2)[0] : null;
	public override string ToString() => Name;
}

/// <summary>
/// One entry of a condition group: a comparison of a field with values or with another field,
/// or a child group; Logic links it to the entries before it.
/// </summary>
public class mmCondition
{
	internal mmLogic Logic { get; set; }
	internal mmOp Operator { get; set; }
	public mmField? Field_1 { get; set; }
	public mmField? Field_2 { get; set; }
	public mmValue? Value_1 { get; set; }
	public mmValue? Value_2 { get; set; }
	public List<mmValue>? Values { get; set; }
	public mmConditionGroup? ChildGroup { get; set; }
	public mmValueType ComparisonValueType { get; set; }

	public void ValidateAliases(mmQuery query)
	{
		if (ChildGroup != null) { ChildGroup.ValidateAliases(query); return; }
		foreach (var f in new[] { Field_1, Field_2 })
		{
			if (f?.Alias != null && query.Path.FindByAlias(f.Alias) == null)
				throw new InvalidOperationException($"mmCondition.ValidateAliases: Alias '{f.Alias}' of '{f.Name}' is not in path '{query.Path}'");
		}
	}

	/// <summary>
	/// TRUE/FALSE, or SKIP when the field is not there (IS_NULL and IS_NOT_NULL decide on that too).
	/// A child group given as null is neutral.
	/// </summary>
	internal mmEvalResult EvaluatePartial(mmPathTracker path)
	{
		if (Field_1 == null)
			return ChildGroup?.EvaluatePartial(path) ?? mmEvalResult.TRUE;

		var left = path.GetValue(Field_1.Name, ComparisonValueType);

		if (Operator is mmOp.IS_NULL or mmOp.IS_NOT_NULL)
			return Result((left == null || left.IsNull) == (Operator == mmOp.IS_NULL));

		if (left == null) return mmEvalResult.SKIP;

		bool positive;
		switch (Operator)
		{
			case mmOp.EQ: case mmOp.NE: case mmOp.GT: case mmOp.GTE: case mmOp.LT: case mmOp.LTE:
				{
					var right = Field_2 != null ? path.GetValue(Field_2.Name, ComparisonValueType) : Value_1;
					if (right == null) return mmEvalResult.SKIP;
					if (left.IsNull || right.IsNull)
					{
						// null equals only null; an order against null can't be decided
						if (Operator is mmOp.EQ or mmOp.NE) return Result((left.IsNull && right.IsNull) == (Operator == mmOp.EQ));
						return mmEvalResult.SKIP;
					}
					var c = mmValue.Compare(left, right, ComparisonValueType);
					if (c == null) return mmEvalResult.SKIP;
					return Result(Operator switch
					{
						mmOp.EQ => c == 0, mmOp.NE => c != 0, mmOp.GT => c > 0,
						mmOp.GTE => c >= 0, mmOp.LT => c < 0, _ => c <= 0
					});
				}
			case mmOp.IN: case mmOp.NOT_IN:
				positive = (Values ?? new()).Any(v => v != null && (left.IsNull ? v.IsNull : !v.IsNull && mmValue.Compare(left, v, ComparisonValueType) == 0));
				break;
			case mmOp.BETWEEN: case mmOp.NOT_BETWEEN:
				{
					if (left.IsNull || Value_1 == null || Value_2 == null) return mmEvalResult.SKIP;
					var lo = mmValue.Compare(left, Value_1, ComparisonValueType);
					var hi = mmValue.Compare(left, Value_2, ComparisonValueType);
					if (lo == null || hi == null) return mmEvalResult.SKIP;
					positive = lo >= 0 && hi <= 0;
					break;
				}
			default:
				{
					// text operators
					var text = left.As(mmValueType.STRING)?.Value as string;
					var arg = Value_1?.As(mmValueType.STRING)?.Value as string;
					if (text == null || arg == null) return mmEvalResult.SKIP;
					var positiveOp = (mmOp)((int)Operator & ~1);
					positive = positiveOp switch
					{
						mmOp.LIKE => mmValue.Like(text, arg, false),
						mmOp.ILIKE => mmValue.Like(text, arg, true),
						mmOp.STARTS_WITH => text.StartsWith(arg, StringComparison.Ordinal),
						mmOp.ENDS_WITH => text.EndsWith(arg, StringComparison.Ordinal),
						mmOp.CONTAINS => text.Contains(arg, StringComparison.Ordinal),
						_ => throw new InvalidOperationException($"mmCondition: Unknown operator {Operator}")
					};
					break;
				}
		}
		// from LIKE on, each negated operator is its positive one plus one
		bool negated = (int)Operator >= (int)mmOp.LIKE && ((int)Operator & 1) == 1;
		return Result(positive != negated);
	}

	private static mmEvalResult Result(bool b) => b ? mmEvalResult.TRUE : mmEvalResult.FALSE;
}
