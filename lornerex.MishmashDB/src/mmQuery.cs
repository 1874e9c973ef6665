/*
 * Builds a query in fluent style: a path pattern set once through From, a root condition group
 * that every And/Or/Group call appends to, and an optional root context string set through
 * SetRoot. Each builder method changes this instance and returns it, so calls can be chained, and
 * all condition methods hand their arguments straight to RootCondition. From must run before
 * ValidateAliases, and reading Path before From throws. Once built, Evaluate runs the whole
 * condition tree against one mmPathTracker and returns whether it matches.
 */
using System.Collections.Generic;

namespace lornerex.MishmashDB;

/// <summary>
/// Builder for queries using a conditon tree.
/// </summary>
public class mmQuery
{
    /// <summary>
    /// Path to match (e.g. "/customers/*/noparents/invoice/sum[total]", only available after From()
    /// </summary>
    private mmPath? _path;

    /// <summary>
    /// Path to match (e.g. "/customers/*/noparents/invoice/sum[total]", must be set before any Where-conditions
    /// </summary>
    public mmPath Path
    {
        // Reading an unset path throws a plain Exception, not InvalidOperationException; callers
        // that only need to check should use HasPath, which never throws.
        get
        {
            if (_path == null)
            {
                throw new Exception("mmQuery.Path: Call .From() first!");
            }
            return _path;
        }
        // The setter assigns without the once-only check that both From overloads apply, so
        // setting Path directly can replace a path that is already set.
        set { _path = value; }
    }

    /// <summary>
    /// returns true, if the path is defined.
    /// </summary>
    public bool HasPath => _path != null;    

    /// <summary>
    /// Group at the root, usually the entire condition tree
    /// </summary>
    public mmConditionGroup RootCondition { get; set; }

    /// <summary>
    /// Which entity type should be at the root of the result
    /// e.g. 'mydb.cities[name=='Vienna']'
    /// Hint: Usually without path and preconditions
    /// Like 'Where city==Vienna', which can be added separately
    /// </summary>
    public string? RootContext { get; private set; } = null;

    /// <summary>
    /// If the path pattern returns more than one path, and the results shall be combined,
    /// the result_alias points to the json, which will be added
    /// </summary>
    public string? ResultAlias { get; internal set; } = null;

    /// <summary>
    /// Constructor initializes the root condition
    /// </summary>
    public mmQuery()
    {
        // Starting with an empty group lets And/Or calls append right after construction with no
        // null check; RootCondition stays publicly settable, so a caller can swap the whole tree
        // later.
        RootCondition = new mmConditionGroup();
    }

    /// <summary>
    /// returns an empty query (builder pattern), so you can do mmQuery.Builder().Path(...)...
    /// </summary>
    /// <returns></returns>
    public static mmQuery Builder()
    {
        return new mmQuery();
    }

    /// <summary>
    /// check, if all referenced aliases in the query are actually available in path (throws exception)
    /// </summary>
    public void ValidateAliases()
    {
        // HasPath is tested instead of reading Path so that a missing path fails with this
        // InvalidOperationException and its message, not the getter's generic Exception.
        if (!HasPath)
        {
            throw new InvalidOperationException("mmQuery.ValidateAliases: From() must be called before adding conditions");
        }

        // The group gets this query, not just the path, so it can check each alias it holds
        // against the query's path.
        RootCondition.ValidateAliases(this);
    }

    /// <summary>
    /// main operation - evaluates a path (after having searched one in the tree)
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public bool Evaluate(mmPathTracker path)
    {
    	// No path or alias check runs here; the result comes entirely from the root group, so
    	// ValidateAliases should be called beforehand if aliases need checking.
    	return RootCondition.Evaluate(path);
    }


	public mmQuery From( mmPath path )
	{
		// The guard covers both overloads: a path set by either From overload makes any second
		// From call throw.
		if( HasPath )
		{
			throw new InvalidOperationException( "mmQuery.From: From() can only be called once" );
		}
		Path = path;
		// Returning this lets conditions follow directly, as in From(path).AndNull("a.x").
		return this;
    }

    public mmQuery From( string pathPattern )
    {
		if( HasPath )
		{
			throw new InvalidOperationException( "mmQuery.From: From() can only be called once" );
		}
		// Parsing happens only after the guard, so a second From with a malformed pattern reports
		// the once-only error rather than a parse error.
		Path = mmPath.Parse( pathPattern );
		return this;
    }

    /// <summary>
    /// SetRoot has no once-only guard: each call overwrites RootContext, so the last call wins; it
    /// never touches Path or the conditions.
    /// </summary>
    public mmQuery SetRoot( string dbContext )
    {
        // Both null and "" are rejected, but a whitespace-only string such as " " passes and is
        // stored as is.
        if (string.IsNullOrEmpty(dbContext))
        {
            throw new ArgumentException("mmQuery.SetRoot: DBContext string cannot be null or empty");
        }

        this.RootContext = dbContext;
        return this;
    }

    /// <summary>
    /// Overload choice follows the static type: a string typed as string binds to the string
    /// overload, but a string held in an object variable lands here and is treated as an entity
    /// object.
    /// </summary>
    public mmQuery SetRoot( object obj )
    {
        if (obj == null)
        {
            throw new ArgumentNullException(nameof(obj), "mmQuery.SetRoot: Object cannot be null");
        }

        // Get path using mmObjectInfo
        var odi = mmObjectInfo.FromObject(obj);
        // The type metadata comes from the object, then the DBContext value is read from this
        // instance.
        string path = odi.GetDBContext(obj);

        // An empty or null context throws InvalidOperationException before assignment, so an
        // earlier RootContext stays unchanged on failure.
        if (string.IsNullOrEmpty(path))
        {
            throw new InvalidOperationException($"mmQuery.SetRoot: Object of type '{obj.GetType().Name}' has no [DBContext] value. Object must be loaded from database first.");
        }

        this.RootContext = path;
        return this;
    }

    // =====================================================
    // Group Operations
    // =====================================================

    public mmQuery AndGroup(Func<mmConditionGroup, mmConditionGroup> groupBuilder)
    {
        // The lambda receives a fresh empty group; only the group it returns is attached, so
        // returning a different instance than the one passed in attaches that other instance.
        var group = groupBuilder( new mmConditionGroup() );
        // The built group joins the root with AND; the OR, AND NOT and OR NOT variants below
        // differ only in the root method they call.
        RootCondition.AndGroup(group);
        return this;
    }

    public mmQuery OrGroup(Func<mmConditionGroup, mmConditionGroup> groupBuilder)
    {
        // Same pattern as AndGroup, joining the built group to the root with OR.
        var group = groupBuilder(new mmConditionGroup());
        RootCondition.OrGroup(group);
        return this;
    }

    public mmQuery AndNotGroup(Func<mmConditionGroup, mmConditionGroup> groupBuilder)
    {
        // Same pattern, joining the built group with AND NOT via RootCondition.AndNotGroup.
        var group = groupBuilder(new mmConditionGroup());
        RootCondition.AndNotGroup(group);
        return this;
    }

    public mmQuery OrNotGroup(Func<mmConditionGroup, mmConditionGroup> groupBuilder)
    {
        // Same pattern, joining the built group with OR NOT via RootCondition.OrNotGroup.
        var group = groupBuilder(new mmConditionGroup());
        RootCondition.OrNotGroup(group);
        return this;
    }

    // === Group Operations with Group arg.... soemwhat redundant, but hey ===

    public mmQuery AndGroup(mmConditionGroup group)
    {
        // No fresh group is created here; the caller builds the group beforehand and it is passed
        // to the root as given.
        RootCondition.AndGroup(group);
        return this;
    }

    public mmQuery OrGroup(mmConditionGroup group)
    {
        RootCondition.OrGroup(group);
        return this;
    }

    public mmQuery AndNotGroup(mmConditionGroup group)
    {
        RootCondition.AndNotGroup(group);
        return this;
    }

    public mmQuery OrNotGroup(mmConditionGroup group)
    {
        RootCondition.OrNotGroup(group);
        return this;
    }
    
    // =====================================================
    // Condition Operations - AND
    // =====================================================

    public mmQuery AndEquals(string fieldNameWithAlias, object value)
    {
        // This overload compares one alias-qualified field against a literal value; the alias part
        // is what ValidateAliases checks against the path.
        RootCondition.AndEquals(fieldNameWithAlias, value);
        return this;
    }

    /// <summary>
    /// Comparing two fields needs the third valueType argument: AndEquals("a.x", "b.y") with only
    /// two strings resolves to the literal overload above and compares field a.x with the text
    /// "b.y".
    /// </summary>
    public mmQuery AndEquals(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.AndEquals(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery AndNotEquals(string fieldNameWithAlias, object value)
    {
        RootCondition.AndNotEquals(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndNotEquals(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.AndNotEquals(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery AndGreater(string fieldNameWithAlias, object value)
    {
        RootCondition.AndGreater(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndGreater(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.AndGreater(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery AndGreaterEqual(string fieldNameWithAlias, object value)
    {
        RootCondition.AndGreaterEqual(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndGreaterEqual(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.AndGreaterEqual(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery AndLess(string fieldNameWithAlias, object value)
    {
        RootCondition.AndLess(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndLess(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.AndLess(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery AndLessEqual(string fieldNameWithAlias, object value)
    {
        RootCondition.AndLessEqual(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndLessEqual(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.AndLessEqual(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    /// <summary>
    /// Like, ILike, StartsWith, EndsWith and Contains all take a string pattern or value, and each
    /// has a Not variant; matching rules live in mmConditionGroup.
    /// </summary>
    public mmQuery AndLike(string fieldNameWithAlias, string pattern)
    {
        RootCondition.AndLike(fieldNameWithAlias, pattern);
        return this;
    }

    public mmQuery AndNotLike(string fieldNameWithAlias, string pattern)
    {
        RootCondition.AndNotLike(fieldNameWithAlias, pattern);
        return this;
    }

    public mmQuery AndILike(string fieldNameWithAlias, string pattern)
    {
        RootCondition.AndILike(fieldNameWithAlias, pattern);
        return this;
    }

    public mmQuery AndNotILike(string fieldNameWithAlias, string pattern)
    {
        RootCondition.AndNotILike(fieldNameWithAlias, pattern);
        return this;
    }

    public mmQuery AndStartsWith(string fieldNameWithAlias, string value)
    {
        RootCondition.AndStartsWith(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndNotStartsWith(string fieldNameWithAlias, string value)
    {
        RootCondition.AndNotStartsWith(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndEndsWith(string fieldNameWithAlias, string value)
    {
        RootCondition.AndEndsWith(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndNotEndsWith(string fieldNameWithAlias, string value)
    {
        RootCondition.AndNotEndsWith(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndContains(string fieldNameWithAlias, string value)
    {
        RootCondition.AndContains(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery AndNotContains(string fieldNameWithAlias, string value)
    {
        RootCondition.AndNotContains(fieldNameWithAlias, value);
        return this;
    }

    /// <summary>
    /// With params, AndIn("a.x", 1, 2, 3) passes an array of three values, and AndIn("a.x") passes
    /// an empty array that still reaches the group.
    /// </summary>
    public mmQuery AndIn(string fieldNameWithAlias, params object[] values)
    {
        RootCondition.AndIn(fieldNameWithAlias, values);
        return this;
    }

    /// <summary>
    /// A List&lt;mmValue&gt; argument binds to this overload instead of becoming a single element
    /// of the params array.
    /// </summary>
    public mmQuery AndIn(string fieldNameWithAlias, List<mmValue> values)
    {
        RootCondition.AndIn(fieldNameWithAlias, values);
        return this;
    }

    public mmQuery AndNotIn(string fieldNameWithAlias, params object[] values)
    {
        RootCondition.AndNotIn(fieldNameWithAlias, values);
        return this;
    }

    public mmQuery AndNotIn(string fieldNameWithAlias, List<mmValue> values)
    {
        RootCondition.AndNotIn(fieldNameWithAlias, values);
        return this;
    }

    /// <summary>
    /// Null tests take only the field name; no value argument is involved.
    /// </summary>
    public mmQuery AndNull(string fieldNameWithAlias)
    {
        RootCondition.AndNull(fieldNameWithAlias);
        return this;
    }

    public mmQuery AndNotNull(string fieldNameWithAlias)
    {
        RootCondition.AndNotNull(fieldNameWithAlias);
        return this;
    }

    /// <summary>
    /// value1 and value2 reach the group in the order given; this method neither reorders nor
    /// checks them.
    /// </summary>
    public mmQuery AndBetween(string fieldNameWithAlias, object value1, object value2)
    {
        RootCondition.AndBetween(fieldNameWithAlias, value1, value2);
        return this;
    }

    public mmQuery AndNotBetween(string fieldNameWithAlias, object value1, object value2)
    {
        RootCondition.AndNotBetween(fieldNameWithAlias, value1, value2);
        return this;
    }

    // =====================================================
    // Condition Operations - OR
    // =====================================================

    public mmQuery OrEquals(string fieldNameWithAlias, object value)
    {
        // Each Or method attaches its condition to the root with OR; how it combines with earlier
        // AND conditions is decided inside mmConditionGroup, not here.
        RootCondition.OrEquals(fieldNameWithAlias, value);
        return this;
    }

    /// <summary>
    /// As with AndEquals, a field-to-field comparison needs the valueType argument, or the
    /// two-string call binds to the literal overload.
    /// </summary>
    public mmQuery OrEquals(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.OrEquals(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery OrNotEquals(string fieldNameWithAlias, object value)
    {
        RootCondition.OrNotEquals(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrNotEquals(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.OrNotEquals(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery OrGreater(string fieldNameWithAlias, object value)
    {
        RootCondition.OrGreater(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrGreater(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.OrGreater(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery OrGreaterEqual(string fieldNameWithAlias, object value)
    {
        RootCondition.OrGreaterEqual(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrGreaterEqual(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.OrGreaterEqual(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery OrLess(string fieldNameWithAlias, object value)
    {
        RootCondition.OrLess(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrLess(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.OrLess(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery OrLessEqual(string fieldNameWithAlias, object value)
    {
        RootCondition.OrLessEqual(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrLessEqual(string fieldNameWithAlias1, string fieldNameWithAlias2, mmValueType valueType)
    {
        RootCondition.OrLessEqual(fieldNameWithAlias1, fieldNameWithAlias2, valueType);
        return this;
    }

    public mmQuery OrLike(string fieldNameWithAlias, string pattern)
    {
        RootCondition.OrLike(fieldNameWithAlias, pattern);
        return this;
    }

    public mmQuery OrNotLike(string fieldNameWithAlias, string pattern)
    {
        RootCondition.OrNotLike(fieldNameWithAlias, pattern);
        return this;
    }

    public mmQuery OrILike(string fieldNameWithAlias, string pattern)
    {
        RootCondition.OrILike(fieldNameWithAlias, pattern);
        return this;
    }

    public mmQuery OrNotILike(string fieldNameWithAlias, string pattern)
    {
        RootCondition.OrNotILike(fieldNameWithAlias, pattern);
        return this;
    }

    public mmQuery OrStartsWith(string fieldNameWithAlias, string value)
    {
        RootCondition.OrStartsWith(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrNotStartsWith(string fieldNameWithAlias, string value)
    {
        RootCondition.OrNotStartsWith(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrEndsWith(string fieldNameWithAlias, string value)
    {
        RootCondition.OrEndsWith(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrNotEndsWith(string fieldNameWithAlias, string value)
    {
        RootCondition.OrNotEndsWith(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrContains(string fieldNameWithAlias, string value)
    {
        RootCondition.OrContains(fieldNameWithAlias, value);
        return this;
    }

    public mmQuery OrNotContains(string fieldNameWithAlias, string value)
    {
        RootCondition.OrNotContains(fieldNameWithAlias, value);
        return this;
    }

    /// <summary>
    /// OrIn("a.x", "red", "blue") passes a two-element array; a List&lt;mmValue&gt; instead binds
    /// to the overload below.
    /// </summary>
    public mmQuery OrIn(string fieldNameWithAlias, params object[] values)
    {
        RootCondition.OrIn(fieldNameWithAlias, values);
        return this;
    }

    public mmQuery OrIn(string fieldNameWithAlias, List<mmValue> values)
    {
        RootCondition.OrIn(fieldNameWithAlias, values);
        return this;
    }

    public mmQuery OrNotIn(string fieldNameWithAlias, params object[] values)
    {
        RootCondition.OrNotIn(fieldNameWithAlias, values);
        return this;
    }

    public mmQuery OrNotIn(string fieldNameWithAlias, List<mmValue> values)
    {
        RootCondition.OrNotIn(fieldNameWithAlias, values);
        return this;
    }

    public mmQuery OrNull(string fieldNameWithAlias)
    {
        RootCondition.OrNull(fieldNameWithAlias);
        return this;
    }

    public mmQuery OrNotNull(string fieldNameWithAlias)
    {
        RootCondition.OrNotNull(fieldNameWithAlias);
        return this;
    }

    /// <summary>
    /// OrBetween passes both bounds unchanged, like AndBetween.
    /// </summary>
    public mmQuery OrBetween(string fieldNameWithAlias, object value1, object value2)
    {
        RootCondition.OrBetween(fieldNameWithAlias, value1, value2);
        return this;
    }

    /// <summary>
    /// This is the last builder method; like all the others it only forwards to RootCondition and
    /// returns this for further chaining.
    /// </summary>
    public mmQuery OrNotBetween(string fieldNameWithAlias, object value1, object value2)
    {
        RootCondition.OrNotBetween(fieldNameWithAlias, value1, value2);
        return this;
    }
}
