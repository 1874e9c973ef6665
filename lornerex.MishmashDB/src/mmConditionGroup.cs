/*
 * Builds a tree of filter conditions through chained And/Or calls and evaluates it against an
 * mmPathTracker using three-valued logic (TRUE, FALSE, SKIP). Every public builder passes its work
 * to one of six private Add helpers. Each helper appends an mmCondition holding a logic connector,
 * an operator, its operands and a comparison value type, then returns the group so calls can be
 * chained. Nested groups are stored as conditions that point to a child group, so the tree can be
 * any depth. Evaluation folds the condition list strictly left to right. ValidateAliases requires
 * the query to have a path, set through From(), before it checks any condition.
 */
namespace lornerex.MishmashDB;

public class mmConditionGroup {

    /// <summary>
    /// Fails fast when the query has no path, before any condition is looked at. Otherwise each
    /// condition validates itself in list order, and an exception from any one stops the loop.
    /// </summary>
    public void ValidateAliases(mmQuery query) {
        if (!query.HasPath) {
            throw new InvalidOperationException($"mmConditionGroup.ValidateAliases: From() must be called before adding conditions");
        }
        foreach (var condition in Conditions) {
            condition.ValidateAliases(query);
        }
    }

    /// <summary>
    /// The caller does not supply the comparison type: every public caller omits valueType, so the
    /// type is always the one mmValue infers from the boxed value. A null value is still wrapped in
    /// an mmValue rather than skipped.
    /// </summary>
    private mmConditionGroup AddCondition(mmLogic logic, string fieldNameWithAlias, mmOp op, object? value, mmValueType? valueType = null) {
        var val = new mmValue(value);
        var vt = valueType ?? val.ValueType;
        Conditions.Add(new() {
            Logic = logic,
            Field_1 = new(fieldNameWithAlias),
            Operator = op,
            Value_1 = val,
            ComparisonValueType = vt
        });
        return this;
    }

    /// <summary>
    /// Compares two fields with no literal operand, so there is nothing to infer a type from. The
    /// caller must state the comparison type explicitly.
    /// </summary>
    private mmConditionGroup AddFieldsCondition(mmLogic logic, string fieldNameWithAlias1, mmOp op, string fieldNameWithAlias2, mmValueType valueType) {
        Conditions.Add(new() {
            Logic = logic,
            Field_1 = new(fieldNameWithAlias1),
            Operator = op,
            Field_2 = new(fieldNameWithAlias2),
            ComparisonValueType = valueType
        });
        return this;
    }

    /// <summary>
    /// The comparison type is taken from the explicit argument, otherwise from the first element
    /// only, otherwise STRING. For example, AndIn("a.x", 5, "b") takes its type from mmValue(5),
    /// and "b" is kept but compared as that type. An empty list, or a list whose first entry is
    /// null, falls back to STRING.
    /// </summary>
    private mmConditionGroup AddFieldValuesCondition(mmLogic logic, string fieldNameWithAlias, mmOp op, List<mmValue> values, mmValueType? valueType = null) {
        mmValueType? vt = valueType;
        // The null check matters for the List<mmValue> overloads, whose lists can contain null
        // entries. The params overloads always create an mmValue for every element.
        if ((!vt.HasValue) && (values.Count > 0) && (values[0] != null)) {
            vt = values[0].ValueType;
        }
        if (!vt.HasValue) {
            vt = mmValueType.STRING;
        }
        Conditions.Add(new() {
            Logic = logic,
            Field_1 = new(fieldNameWithAlias),
            Operator = op,
            Values = values,
            ComparisonValueType = vt.Value
        });
        return this;
    }

    /// <summary>
    /// Only the lower bound decides the inferred type, so Between(f, 1, 2.5) compares both bounds
    /// as whatever mmValue(1) reports.
    /// </summary>
    private mmConditionGroup AddBetweenCondition(mmLogic logic, string fieldNameWithAlias, mmOp op, object value1, object value2, mmValueType? valueType = null) {
        var val1 = new mmValue(value1);
        var val2 = new mmValue(value2);
        var vt = valueType ?? val1.ValueType;
        Conditions.Add(new() {
            Logic = logic,
            Field_1 = new(fieldNameWithAlias),
            Operator = op,
            Value_1 = val1,
            Value_2 = val2,
            ComparisonValueType = vt
        });
        return this;
    }

    /// <summary>
    /// IS_NULL and IS_NOT_NULL have no operand, so Value_1 is null. The comparison type is fixed at
    /// STRING because no value exists to infer one from.
    /// </summary>
    private mmConditionGroup AddNullCondition(mmLogic logic, string fieldNameWithAlias, mmOp op) {
        Conditions.Add(new() {
            Logic = logic,
            Field_1 = new(fieldNameWithAlias),
            Operator = op,
            Value_1 = null,
            ComparisonValueType = mmValueType.STRING
        });
        return this;
    }

    /// <summary>
    /// A group condition has no field or operator. The child group is evaluated as a single unit,
    /// and its result is combined using this connector.
    /// </summary>
    private mmConditionGroup AddGroupCondition(mmLogic logic, mmConditionGroup childGroup) {
        Conditions.Add(new() {
            Logic = logic,
            ChildGroup = childGroup,
            ComparisonValueType = mmValueType.STRING
        });
        return this;
    }

    /// <summary>
    /// The builder receives a new empty group, and its return value is what gets attached, even if
    /// that is a different instance. The child is built immediately, not when evaluation happens.
    /// </summary>
    public mmConditionGroup AndGroup(Func<mmConditionGroup, mmConditionGroup> groupBuilder) {
        var childGroup = groupBuilder(new mmConditionGroup());
        return AddGroupCondition(mmLogic.AND, childGroup);
    }

    public mmConditionGroup OrGroup(Func<mmConditionGroup, mmConditionGroup> groupBuilder) {
        var childGroup = groupBuilder(new mmConditionGroup());
        return AddGroupCondition(mmLogic.OR, childGroup);
    }

    public mmConditionGroup AndNotGroup(Func<mmConditionGroup, mmConditionGroup> groupBuilder) {
        var childGroup = groupBuilder(new mmConditionGroup());
        return AddGroupCondition(mmLogic.AND_NOT, childGroup);
    }

    public mmConditionGroup OrNotGroup(Func<mmConditionGroup, mmConditionGroup> groupBuilder) {
        var childGroup = groupBuilder(new mmConditionGroup());
        return AddGroupCondition(mmLogic.OR_NOT, childGroup);
    }

    /// <summary>
    /// The group is attached by reference, so conditions added to it later still take part when
    /// this parent is evaluated.
    /// </summary>
    public mmConditionGroup AndGroup(mmConditionGroup group) => AddGroupCondition(mmLogic.AND, group);
    public mmConditionGroup OrGroup(mmConditionGroup group) => AddGroupCondition(mmLogic.OR, group);
    public mmConditionGroup AndNotGroup(mmConditionGroup group) => AddGroupCondition(mmLogic.AND_NOT, group);
    public mmConditionGroup OrNotGroup(mmConditionGroup group) => AddGroupCondition(mmLogic.OR_NOT, group);


    /// <summary>
    /// Overload choice depends on the third argument. AndEquals("a.x", "b.y") binds to this object?
    /// overload and compares a.x with the literal string "b.y". A field-to-field comparison needs
    /// the mmValueType argument.
    /// </summary>
    public mmConditionGroup AndEquals(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.EQ, value);

    public mmConditionGroup AndEquals(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.AND, fieldNameWithAlias1, mmOp.EQ, fieldNameWithAlias2, valueType);

    public mmConditionGroup AndNotEquals(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.NE, value);

    public mmConditionGroup AndNotEquals(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.AND, fieldNameWithAlias1, mmOp.NE, fieldNameWithAlias2, valueType);

    public mmConditionGroup AndGreater(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.GT, value);

    public mmConditionGroup AndGreater(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.AND, fieldNameWithAlias1, mmOp.GT, fieldNameWithAlias2, valueType);

    public mmConditionGroup AndGreaterEqual(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.GTE, value);

    public mmConditionGroup AndGreaterEqual(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.AND, fieldNameWithAlias1, mmOp.GTE, fieldNameWithAlias2, valueType);

    public mmConditionGroup AndLess(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.LT, value);

    public mmConditionGroup AndLess(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.AND, fieldNameWithAlias1, mmOp.LT, fieldNameWithAlias2, valueType);

    public mmConditionGroup AndLessEqual(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.LTE, value);

    public mmConditionGroup AndLessEqual(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.AND, fieldNameWithAlias1, mmOp.LTE, fieldNameWithAlias2, valueType);

    /// <summary>
    /// The pattern is stored as an ordinary string value, and its type is inferred by mmValue. How
    /// the pattern is matched is decided by mmCondition during evaluation.
    /// </summary>
    public mmConditionGroup AndLike(string fieldNameWithAlias, string pattern) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.LIKE, pattern);

    public mmConditionGroup AndNotLike(string fieldNameWithAlias, string pattern) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.NOT_LIKE, pattern);

    public mmConditionGroup AndILike(string fieldNameWithAlias, string pattern) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.ILIKE, pattern);

    public mmConditionGroup AndNotILike(string fieldNameWithAlias, string pattern) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.NOT_ILIKE, pattern);

    public mmConditionGroup AndStartsWith(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.STARTS_WITH, value);

    public mmConditionGroup AndNotStartsWith(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.NOT_STARTS_WITH, value);

    public mmConditionGroup AndEndsWith(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.ENDS_WITH, value);

    public mmConditionGroup AndNotEndsWith(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.NOT_ENDS_WITH, value);

    public mmConditionGroup AndContains(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.CONTAINS, value);

    public mmConditionGroup AndNotContains(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.AND, fieldNameWithAlias, mmOp.NOT_CONTAINS, value);

    /// <summary>
    /// Each argument, including null, becomes an mmValue. Calling AndIn("a.x") with no values gives
    /// an empty list whose comparison type falls back to STRING.
    /// </summary>
    public mmConditionGroup AndIn(string fieldNameWithAlias, params object?[] values) {
        var mmValues = values.Select(v => new mmValue(v)).ToList();
        return AddFieldValuesCondition(mmLogic.AND, fieldNameWithAlias, mmOp.IN, mmValues);
    }

    /// <summary>
    /// The caller's list is stored directly as the condition's Values, so later changes to that
    /// list affect this condition.
    /// </summary>
    public mmConditionGroup AndIn(string fieldNameWithAlias, List<mmValue> values) =>
        AddFieldValuesCondition(mmLogic.AND, fieldNameWithAlias, mmOp.IN, values);

    public mmConditionGroup AndNotIn(string fieldNameWithAlias, params object?[] values) {
        var mmValues = values.Select(v => new mmValue(v)).ToList();
        return AddFieldValuesCondition(mmLogic.AND, fieldNameWithAlias, mmOp.NOT_IN, mmValues);
    }

    public mmConditionGroup AndNotIn(string fieldNameWithAlias, List<mmValue> values) =>
        AddFieldValuesCondition(mmLogic.AND, fieldNameWithAlias, mmOp.NOT_IN, values);

    public mmConditionGroup AndNull(string fieldNameWithAlias) =>
        AddNullCondition(mmLogic.AND, fieldNameWithAlias, mmOp.IS_NULL);

    public mmConditionGroup AndNotNull(string fieldNameWithAlias) =>
        AddNullCondition(mmLogic.AND, fieldNameWithAlias, mmOp.IS_NOT_NULL);

    /// <summary>
    /// The null-forgiving operators only silence compiler warnings. A null bound still reaches
    /// mmValue unchanged.
    /// </summary>
    public mmConditionGroup AndBetween(string fieldNameWithAlias, object? value1, object? value2) =>
        AddBetweenCondition(mmLogic.AND, fieldNameWithAlias, mmOp.BETWEEN, value1!, value2!);

    public mmConditionGroup AndNotBetween(string fieldNameWithAlias, object? value1, object? value2) =>
        AddBetweenCondition(mmLogic.AND, fieldNameWithAlias, mmOp.NOT_BETWEEN, value1!, value2!);



    /// <summary>
    /// The Or builders mirror the And builders one for one and differ only in the OR connector. A
    /// connector affects the fold only from the second condition onward, apart from negation.
    /// </summary>
    public mmConditionGroup OrEquals(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.EQ, value);

    public mmConditionGroup OrEquals(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.OR, fieldNameWithAlias1, mmOp.EQ, fieldNameWithAlias2, valueType);

    public mmConditionGroup OrNotEquals(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.NE, value);

    public mmConditionGroup OrNotEquals(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.OR, fieldNameWithAlias1, mmOp.NE, fieldNameWithAlias2, valueType);

    public mmConditionGroup OrGreater(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.GT, value);

    public mmConditionGroup OrGreater(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.OR, fieldNameWithAlias1, mmOp.GT, fieldNameWithAlias2, valueType);

    public mmConditionGroup OrGreaterEqual(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.GTE, value);

    public mmConditionGroup OrGreaterEqual(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.OR, fieldNameWithAlias1, mmOp.GTE, fieldNameWithAlias2, valueType);

    public mmConditionGroup OrLess(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.LT, value);

    public mmConditionGroup OrLess(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.OR, fieldNameWithAlias1, mmOp.LT, fieldNameWithAlias2, valueType);

    public mmConditionGroup OrLessEqual(string fieldNameWithAlias, object? value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.LTE, value);

    public mmConditionGroup OrLessEqual(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType) =>
        AddFieldsCondition(mmLogic.OR, fieldNameWithAlias1, mmOp.LTE, fieldNameWithAlias2, valueType);

    public mmConditionGroup OrLike(string fieldNameWithAlias, string pattern) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.LIKE, pattern);

    public mmConditionGroup OrNotLike(string fieldNameWithAlias, string pattern) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.NOT_LIKE, pattern);

    public mmConditionGroup OrILike(string fieldNameWithAlias, string pattern) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.ILIKE, pattern);

    public mmConditionGroup OrNotILike(string fieldNameWithAlias, string pattern) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.NOT_ILIKE, pattern);

    public mmConditionGroup OrStartsWith(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.STARTS_WITH, value);

    public mmConditionGroup OrNotStartsWith(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.NOT_STARTS_WITH, value);

    public mmConditionGroup OrEndsWith(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.ENDS_WITH, value);

    public mmConditionGroup OrNotEndsWith(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.NOT_ENDS_WITH, value);

    public mmConditionGroup OrContains(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.CONTAINS, value);

    public mmConditionGroup OrNotContains(string fieldNameWithAlias, string value) =>
        AddCondition(mmLogic.OR, fieldNameWithAlias, mmOp.NOT_CONTAINS, value);

    /// <summary>
    /// Works like AndIn: the element type comes from the first value, and no values gives STRING.
    /// </summary>
    public mmConditionGroup OrIn(string fieldNameWithAlias, params object?[] values) {
        var mmValues = values.Select(v => new mmValue(v)).ToList();
        return AddFieldValuesCondition(mmLogic.OR, fieldNameWithAlias, mmOp.IN, mmValues);
    }
    public mmConditionGroup OrIn(string fieldNameWithAlias, List<mmValue> values) =>
        AddFieldValuesCondition(mmLogic.OR, fieldNameWithAlias, mmOp.IN, values);

    public mmConditionGroup OrNotIn(string fieldNameWithAlias, params object?[] values) {
        var mmValues = values.Select(v => new mmValue(v)).ToList();
        return AddFieldValuesCondition(mmLogic.OR, fieldNameWithAlias, mmOp.NOT_IN, mmValues);
    }
    public mmConditionGroup OrNotIn(string fieldNameWithAlias, List<mmValue> values) =>
        AddFieldValuesCondition(mmLogic.OR, fieldNameWithAlias, mmOp.NOT_IN, values);

    public mmConditionGroup OrNull(string fieldNameWithAlias) =>
        AddNullCondition(mmLogic.OR, fieldNameWithAlias, mmOp.IS_NULL);

    public mmConditionGroup OrNotNull(string fieldNameWithAlias) =>
        AddNullCondition(mmLogic.OR, fieldNameWithAlias, mmOp.IS_NOT_NULL);

    /// <summary>
    /// Works like AndBetween: the lower bound alone sets the inferred type, and null bounds are
    /// passed through.
    /// </summary>
    public mmConditionGroup OrBetween(string fieldNameWithAlias, object? value1, object? value2) =>
        AddBetweenCondition(mmLogic.OR, fieldNameWithAlias, mmOp.BETWEEN, value1!, value2!);

    public mmConditionGroup OrNotBetween(string fieldNameWithAlias, object? value1, object? value2) =>
        AddBetweenCondition(mmLogic.OR, fieldNameWithAlias, mmOp.NOT_BETWEEN, value1!, value2!);


    /// <summary>
    /// Order is significant because evaluation folds these left to right with no operator
    /// precedence. The setter lets the whole list be replaced, even with null, which
    /// EvaluatePartial treats as empty.
    /// </summary>
    internal List<mmCondition> Conditions { get; set; } = new();

    /// <summary>
    /// Only a definite FALSE rejects. SKIP counts as a match, so conditions that cannot be decided
    /// yet for this path do not filter it out.
    /// </summary>
    public bool Evaluate(mmPathTracker path) {
        var result = EvaluatePartial(path);
        return result != mmEvalResult.FALSE;
    }

    /// <summary>
    /// Plain two-valued combination in which the NOT connectors invert the current operand before
    /// it is joined. Any connector other than the four listed throws.
    /// </summary>
    private bool ApplyLogic(bool previousResult, bool currentResult, mmLogic logic) {
        return logic switch {
            mmLogic.AND => previousResult && currentResult,
            mmLogic.OR => previousResult || currentResult,
            mmLogic.AND_NOT => previousResult && !currentResult,
            mmLogic.OR_NOT => previousResult || !currentResult,
            _ => throw new InvalidOperationException($"mmConditionGroup.ApplyLogic: Unknown logic operation {logic}")
        };
    }

    internal mmEvalResult EvaluatePartial(mmPathTracker path) {
        // An empty group accepts everything, so an empty child group counts as TRUE inside its
        // parent.
        if (Conditions == null || Conditions.Count == 0) return mmEvalResult.TRUE;

        var result = mmEvalResult.TRUE;
        bool first = true;

        foreach (var condition in Conditions) {
            var conditionResult = condition.EvaluatePartial(path);

            // Negation is applied here, before the fold, so ApplyLogicPartial can treat AND_NOT as
            // AND and OR_NOT as OR. SKIP remains SKIP when negated because an undecided result has
            // no opposite.
            if (condition.Logic == mmLogic.AND_NOT || condition.Logic == mmLogic.OR_NOT) {
                conditionResult = conditionResult switch {
                    mmEvalResult.TRUE => mmEvalResult.FALSE,
                    mmEvalResult.FALSE => mmEvalResult.TRUE,
                    _ => mmEvalResult.SKIP
                };
            }

            // The first condition's result seeds the fold whatever its connector. A leading AND or
            // OR has no effect, but a leading AND_NOT or OR_NOT still negates, through the step
            // above.
            if (first) {
                result = conditionResult;
                first = false;
            } else {
                // There is no precedence. Conditions A, OR B, AND C evaluate as (A OR B) AND C.
                // For example, TRUE, then OR FALSE gives TRUE, then AND SKIP gives SKIP.
                result = ApplyLogicPartial(result, conditionResult, condition.Logic);
            }
        }

        return result;
    }

    /// <summary>
    /// Worked cases: for AND, TRUE with SKIP gives SKIP and SKIP with FALSE gives FALSE. For OR,
    /// SKIP with TRUE gives TRUE and SKIP with FALSE gives SKIP. Any connector that is not AND or
    /// AND_NOT takes the OR branch.
    /// </summary>
    private mmEvalResult ApplyLogicPartial(mmEvalResult previous, mmEvalResult current, mmLogic logic) {
        // 3-value logic operations with SKIP semantics
        // AND/AND_NOT: FALSE dominates, then SKIP, then TRUE
        // OR/OR_NOT: TRUE dominates, then SKIP, then FALSE

        if (logic == mmLogic.AND || logic == mmLogic.AND_NOT) {
            if (previous == mmEvalResult.FALSE || current == mmEvalResult.FALSE) return mmEvalResult.FALSE;
            if (previous == mmEvalResult.SKIP || current == mmEvalResult.SKIP) return mmEvalResult.SKIP;
            return mmEvalResult.TRUE; // Both TRUE
        } else { // OR, OR_NOT
            if (previous == mmEvalResult.TRUE || current == mmEvalResult.TRUE) return mmEvalResult.TRUE;
            if (previous == mmEvalResult.SKIP || current == mmEvalResult.SKIP) return mmEvalResult.SKIP;
            return mmEvalResult.FALSE; // Both FALSE
        }
    }

}
