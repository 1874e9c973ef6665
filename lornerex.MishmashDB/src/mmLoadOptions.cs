/*
 * Collects the rules that decide what a tree traversal loads below each node: default switches and
 * name lists for blobs, folders and objects, plus join rules bound to relative paths. Before any
 * Join call, the fluent With* methods write to the defaults. Once Join has been called, they write
 * to the most recently added rule, which _currentJoin tracks. During traversal the tracker's
 * relative position is matched against the join rules. A matching rule's overrides win; otherwise
 * the default name list decides, and then the default switch. Condition methods attach filters to
 * the current rule only.
 */
namespace lornerex.MishmashDB
{
    /// <summary>
    /// Fluent API pro definici načítacích pravidel
    /// </summary>
    public class mmLoadOptions
    {
        /// <summary>
        /// Target of the With* and condition calls. Only Join sets it, so after the first Join
        /// every later With* call changes that latest rule and no longer the defaults.
        /// </summary>
        private mmLoadJoinRule? _currentJoin;

        /// <summary>
        /// int.MaxValue means no depth limit until WithDepth sets another value.
        /// </summary>
        internal int MaxFolderDepth { get; set; } = int.MaxValue;
        internal bool DefaultIncludeBlobs { get; set; } = false;
        internal bool DefaultIncludeFolders { get; set; } = false;
        internal bool DefaultIncludeObjects { get; set; } = false;
        /// <summary>
        /// Zero unless WithMaxRows sets it.
        /// </summary>
        internal int MaxRows { get; set; }
        /// <summary>
        /// A non-empty name list takes priority over DefaultIncludeBlobs in BuildChildrenMask and
        /// DefaultShouldLoadBlob. The folder and object lists below work the same way.
        /// </summary>
        internal List<string> DefaultBlobNames { get; set; } = new();
        internal List<string> DefaultFolderNames { get; set; } = new();
        internal List<string> DefaultObjectNames { get; set; } = new();

        /// <summary>
        /// Searched in insertion order, so when two rules fit the same position, the one added
        /// first is used.
        /// </summary>
        internal List<mmLoadJoinRule> Joins { get; set; } = new();


        /// <summary>
        /// Vytvoří children masku pro aktuální pozici v traverser stromu.
        /// Filtruje default names podle aktivního join pravidla.
        /// </summary>
        /// <remarks>
        /// Priorita: 1) join pravidlo, 2) default Names, 3) default bool
        /// Tato metoda je volána traverserem PŘED načtením children.
        /// </remarks>

        public mmLoadChildrenMask BuildChildrenMask(mmPathTracker tracker)
        {
            // Each of the three kinds is decided separately with the same priority, so a rule may
            // override blobs while folders still follow the defaults. Example: with no matching
            // rule, DefaultBlobNames = ["a"] and DefaultIncludeBlobs = true, the mask gets only
            // blob "a", because the name list is checked before the switch.
            var mask = new mmLoadChildrenMask();
            var rule = FindMatchingRule(tracker);

            // === BLOBS ===
            if (rule != null && rule.HasBlobOverride)
            {
                // A rule with an override but an empty name list falls back to its own
                // IncludeBlobs switch, and a null switch there counts as false.
                if (rule.BlobNames.Count > 0)
                    mask.WithBlobs(rule.BlobNames.ToArray());
                else
                    mask.WithBlobs(rule.IncludeBlobs.GetValueOrDefault());
            }
            else if (DefaultBlobNames.Count > 0)
            {
                mask.WithBlobs(DefaultBlobNames.ToArray());
            }
            else
            {
                mask.WithBlobs(DefaultIncludeBlobs);
            }

            // === FOLDERS ===
            if (rule != null && rule.HasFolderOverride)
            {
                if (rule.FolderNames.Count > 0)
                    mask.WithFolders(rule.FolderNames.ToArray());
                else
                    mask.WithFolders(rule.IncludeFolders.GetValueOrDefault());
            }
            else if (DefaultFolderNames.Count > 0)
            {
                mask.WithFolders(DefaultFolderNames.ToArray());
            }
            else
            {
                mask.WithFolders(DefaultIncludeFolders);
            }

            // === OBJECTS ===
            if (rule != null && rule.HasObjectOverride)
            {
                if (rule.ObjectNames.Count > 0)
                    mask.WithObjects(rule.ObjectNames.ToArray());
                else
                    mask.WithObjects(rule.IncludeObjects.GetValueOrDefault());
            }
            else if (DefaultObjectNames.Count > 0)
            {
                mask.WithObjects(DefaultObjectNames.ToArray());
            }
            else
            {
                mask.WithObjects(DefaultIncludeObjects);
            }

            return mask;
        }

        /// <summary>
        /// Vyhodnotí pro aktuální pozici v traverser stromu zda má pokračovat do hloubky a načítat.
        /// Prochází VŠECHNA join pravidla a hledá match s NESKRÁCEN@ path.
        /// </summary>
        /// <param name="tracker">Traverser tracker</param>
        /// <returns>true = pokračuj a načítej child-nodes, false = zastav a nenačítej child-nodes</returns>

        public bool Evaluate(mmPathTracker tracker)
        {
            // Without a matching rule the traversal always continues. A matched rule decides on
            // its own, and the default settings play no part in this answer.
            var rule = FindMatchingRule(tracker);

            // Žádné join pravidlo = povolit pokračování
            if (rule == null)
                return true;

            return rule.Evaluate(tracker);
        }

        public bool ShouldLoadBlob(string name, mmPathTracker tracker)
        {
            // Same priority as the blob part of BuildChildrenMask, but answers for one name: a
            // matching rule with a blob override decides, otherwise the defaults do.
            var rule = FindMatchingRule(tracker);
            if (rule != null && rule.HasBlobOverride)
                return rule.ShouldLoadBlob(name);
            return DefaultShouldLoadBlob(name);
        }

        public bool ShouldEnterFolder(string name, mmPathTracker tracker)
        {
            var rule = FindMatchingRule(tracker);
            if (rule != null && rule.HasFolderOverride)
                return rule.ShouldEnterFolder(name);
            return DefaultShouldEnterFolder(name);
        }
        private bool DefaultShouldLoadBlob(string name)
        {
            // Exact List.Contains match with default string equality, so a list ["img"] accepts
            // "img" but not "IMG".
            if (DefaultBlobNames.Count > 0) return DefaultBlobNames.Contains(name);
            return DefaultIncludeBlobs;
        }
        private bool DefaultShouldEnterFolder(string name)
        {
            if (DefaultFolderNames.Count > 0) return DefaultFolderNames.Contains(name);
            return DefaultIncludeFolders;
        }
        /// <summary>
        /// Hledá matching join rule pro aktuální pozici
        /// </summary>
            
        private mmLoadJoinRule? FindMatchingRule(mmPathTracker tracker)
        {
            // Only rules whose path has exactly as many items as the current relative depth can
            // match. At depth zero or below no rule applies, so the root always uses the defaults.
            var relativeDepth = tracker.RelativeDepth;

            // Nejdříve depth 0 (root)
            if (relativeDepth <= 0)
                return null;

            foreach (var rule in Joins)
            {
                if (rule.Path.Items.Count != relativeDepth)
                    continue;

                bool matches = true;
                // Items are compared position by position. A constant item must equal the tracker
                // node's LOCAL_IDENTITY, while a non-constant item accepts any node. Example: at
                // depth 2, a path of constant "a" then a non-constant item matches tracker nodes a
                // then x, but not b then x.
                for (int i = 0; i < relativeDepth; i++)
                {
                    var pathItem = rule.Path.Items[i];
                    var trackerItem = tracker.GetRelativeItem(i);

                    // A missing tracker item at any position makes the rule fail instead of
                    // matching.
                    if (trackerItem == null)
                    {
                        matches = false;
                        break;
                    }

                    if (pathItem.IsConstant && pathItem.Name != trackerItem.Node.LOCAL_IDENTITY)
                    {
                        matches = false;
                        break;
                    }
                }

                if (matches)
                {
                    return rule;
                }
            }

            return null;
        }



        /// <summary>
        /// Vrátí alias pro dítě nacházející se na aktuální relativní pozici.
        /// Na rozdíl od FindMatchingRule toto pracuje s child node tracker pozicí:
        /// prohledávací path musí mít o 1 item více než aktuální depth.
        /// </summary>
        public string? GetAliasForChild(mmPathTracker tracker, mmNode child)
        {
            // Unlike FindMatchingRule, a rule here may be longer than the current depth requires.
            // It must reach at least one item past the current depth, and any items beyond that
            // are ignored.
            var relativeDepth = tracker.RelativeDepth;

            foreach (var rule in Joins)
            {
                // Need relativeDepth + 1 items (current level + child level)
                if (rule.Path.Items.Count <= relativeDepth)
                    continue;

                bool matches = true;
                // Depth zero skips this loop, so every rule with at least one item goes straight
                // to the child check.
                for (int i = 0; i < relativeDepth; i++)
                {
                    var pathItem = rule.Path.Items[i];
                    var trackerItem = tracker.GetRelativeItem(i);

                    if (trackerItem == null)
                    {
                        matches = false;
                        break;
                    }

                    if (pathItem.IsConstant && pathItem.Name != trackerItem.Node.LOCAL_IDENTITY)
                    {
                        matches = false;
                        break;
                    }
                }

                if (matches)
                {
                    // Index relativeDepth is the child's level, and a constant item there must
                    // equal the child's LOCAL_IDENTITY. A matching rule without an alias does not
                    // end the search, so a later rule can still supply one. Null means no rule
                    // gave an alias.
                    var childPathItem = rule.Path.Items[relativeDepth];
                    if (childPathItem.IsConstant && childPathItem.Name != child.LOCAL_IDENTITY)
                        continue;
                    if (childPathItem.HasAlias)
                        return childPathItem.Alias;
                }
            }

            return null;
        }



        // ===== FLUENT BUILDER API =====

        public static mmLoadOptions Builder() => new();

        // ===== QUICK ACCESS =====

        public static mmLoadOptions MetadataOnly => new();

        /// <summary>
        /// Each access of MetadataOnly, Complete and LoadAll builds a new instance. Changing the
        /// returned options through the fluent methods therefore leaves later accesses unaffected.
        /// </summary>
        public static mmLoadOptions Complete => new()
        {
            DefaultIncludeBlobs = true,
            DefaultIncludeFolders = true,
            DefaultIncludeObjects = true
        };

        public static mmLoadOptions LoadAll => Complete;

        /// <summary>
        /// Vrací true pokud nejsou defaultně načítány žáda data a join rules neobsahují žádný to typ data.
        /// </summary>
        public bool IsMetadataOnly =>
            !DefaultIncludeBlobs && DefaultBlobNames.Count == 0 &&
            !DefaultIncludeFolders && DefaultFolderNames.Count == 0 &&
            !DefaultIncludeObjects && DefaultObjectNames.Count == 0 &&
            Joins.Count == 0;

        // ===== GLOBAL CONFIGURATION =====

        public mmLoadOptions WithMaxRows(int maxRows)
        {
            MaxRows = maxRows;
            return this;
        }

        /// <summary>
        /// Goes through the one-argument With* overloads. After a Join it changes only the current
        /// rule and clears that rule's name lists.
        /// </summary>
        public mmLoadOptions WithAll(bool include)
            => WithBlobs(include).WithFolders(include).WithObjects(include);

        public mmLoadOptions WithDepth(int depth)
        {
            MaxFolderDepth = depth;
            return this;
        }



        // ===== PATH-BASED JOIN API =====

        /// <summary>
        /// Nastaví path pro další Join operace a automaticky vytvoří nové join pravidlo.
        /// </summary>
        public mmLoadOptions Join(string path)
        {
            // Each call appends a new rule even if the same path was joined before. Because
            // FindMatchingRule takes the first match, the earlier of two identical paths is the
            // one used.
            var rule = new mmLoadJoinRule(mmPath.Parse(path));
            Joins.Add(rule);
            _currentJoin = rule;
            return this;
        }
        public mmLoadOptions WithBlobs()
        {
            // Same effect as WithBlobs(true): the switch is turned on and any name list is
            // dropped, so all blobs are loaded.
            if (_currentJoin != null)
            {
                _currentJoin.IncludeBlobs = true;
                _currentJoin.BlobNames.Clear();
            }
            else
            {
                DefaultIncludeBlobs = true;
                DefaultBlobNames.Clear();
            }
            return this;
        }

        public mmLoadOptions WithBlobs(bool include)
        {
            if (_currentJoin != null)
            {
                _currentJoin.IncludeBlobs = include;
                _currentJoin.BlobNames.Clear();
            }
            else
            {
                DefaultIncludeBlobs = include;
                DefaultBlobNames.Clear();
            }
            return this;
        }

        public mmLoadOptions WithBlobs(params string[] names)
        {
            if (_currentJoin != null)
            {
                // On a rule the switch becomes null, so the name list alone decides. For the
                // defaults the switch is set false, so an empty or null names array ends with no
                // blobs loaded. Null names give an empty list, not a null one. Example: after
                // WithBlobs("x"), DefaultShouldLoadBlob("x") is true and "y" is false. The folder
                // and object overloads follow the same pattern.
                _currentJoin.IncludeBlobs = null;
                _currentJoin.BlobNames = names?.ToList() ?? new();
            }
            else
            {
                DefaultIncludeBlobs = false;
                DefaultBlobNames = names?.ToList() ?? new();
            }
            return this;
        }

        public mmLoadOptions WithFolders()
        {
            if (_currentJoin != null)
            {
                _currentJoin.IncludeFolders = true;
                _currentJoin.FolderNames.Clear();
            }
            else
            {
                DefaultIncludeFolders = true;
                DefaultFolderNames.Clear();
            }
            return this;
        }

        public mmLoadOptions WithFolders(bool include)
        {
            if (_currentJoin != null)
            {
                _currentJoin.IncludeFolders = include;
                _currentJoin.FolderNames.Clear();
            }
            else
            {
                DefaultIncludeFolders = include;
                DefaultFolderNames.Clear();
            }
            return this;
        }

        public mmLoadOptions WithFolders(params string[] names)
        {
            if (_currentJoin != null)
            {
                _currentJoin.IncludeFolders = null;
                _currentJoin.FolderNames = names?.ToList() ?? new();
            }
            else
            {
                DefaultIncludeFolders = false;
                DefaultFolderNames = names?.ToList() ?? new();
            }
            return this;
        }

        public mmLoadOptions WithObjects()
        {
            if (_currentJoin != null)
            {
                _currentJoin.IncludeObjects = true;
                _currentJoin.ObjectNames.Clear();
            }
            else
            {
                DefaultIncludeObjects = true;
                DefaultObjectNames.Clear();
            }
            return this;
        }

        public mmLoadOptions WithObjects(bool include)
        {
            if (_currentJoin != null)
            {
                _currentJoin.IncludeObjects = include;
                _currentJoin.ObjectNames.Clear();
            }
            else
            {
                DefaultIncludeObjects = include;
                DefaultObjectNames.Clear();
            }
            return this;
        }

        public mmLoadOptions WithObjects(params string[] names)
        {
            if (_currentJoin != null)
            {
                _currentJoin.IncludeObjects = null;
                _currentJoin.ObjectNames = names?.ToList() ?? new();
            }
            else
            {
                DefaultIncludeObjects = false;
                DefaultObjectNames = names?.ToList() ?? new();
            }
            return this;
        }







        // ===== JOIN CONDITION API =====

        private mmConditionGroup GetCurrentConditions()
        {
            // Condition methods need a current join. The group is created on first use and reused
            // afterwards, so all conditions on one join land in the same group.
            if (_currentJoin == null)
                throw new InvalidOperationException("mmLoadOptionsII: Podmínky lze přidat pouze za Join()");

            _currentJoin.Conditions ??= new mmConditionGroup();
            return _currentJoin.Conditions;
        }

        private string GetCurrentAlias()
        {
            if (_currentJoin == null)
                throw new InvalidOperationException("mmLoadOptionsII: Podmínky lze přidat pouze za Join()");

            // The alias comes from the rule's join path and is needed here only for the hint in
            // ResolveField's error.
            var alias = _currentJoin.Alias;
            if (string.IsNullOrEmpty(alias))
                throw new InvalidOperationException("mmLoadOptionsII: Join path musí obsahovat wildcard s aliasem (*d)");

            return alias;
        }

        private string ResolveField(string fieldName)
        {
            // A field must be qualified with an alias and a dot, and a qualified name is returned
            // as is. Building the message calls GetCurrentAlias, so when the current join has no
            // alias, that method's exception is thrown instead of this one.
            if (!fieldName.Contains('.'))
                throw new InvalidOperationException(
                    $"mmLoadOptions: Field '{fieldName}' musí obsahovat alias (např. '{GetCurrentAlias()}.{fieldName}')");
            return fieldName;
        }

        // EQUALS VARIANTS

        public mmLoadOptions AndEquals(string field, object? value)
        {
            // The receiver is evaluated first, so a missing Join is reported before a bad field
            // name. The condition group already exists even if ResolveField then throws. Every
            // condition method below follows this order.
            GetCurrentConditions().AndEquals(ResolveField(field), value);
            return this;
        }

        public mmLoadOptions AndEquals(string field1, string field2, mmValueType valueType)
        {
            // Both fields must carry an alias, and field1 is checked before field2. The valueType
            // is passed on to the condition group unchanged.
            GetCurrentConditions().AndEquals(ResolveField(field1), ResolveField(field2), valueType);
            return this;
        }



        // NOTEQUALS VARIANTS

        public mmLoadOptions AndNotEquals(string field, object? value)
        {
            GetCurrentConditions().AndNotEquals(ResolveField(field), value);
            return this;
        }

        public mmLoadOptions AndNotEquals(string field1, string field2, mmValueType valueType)
        {
            GetCurrentConditions().AndNotEquals(ResolveField(field1), ResolveField(field2), valueType);
            return this;
        }

        // GREATER VARIANTS

        public mmLoadOptions AndGreater(string field, object? value)
        {
            GetCurrentConditions().AndGreater(ResolveField(field), value);
            return this;
        }

        public mmLoadOptions AndGreater(string field1, string field2, mmValueType valueType)
        {
            GetCurrentConditions().AndGreater(ResolveField(field1), ResolveField(field2), valueType);
            return this;
        }

        // GREATEREQUAL VARIANTS

        public mmLoadOptions AndGreaterEqual(string field, object? value)
        {
            GetCurrentConditions().AndGreaterEqual(ResolveField(field), value);
            return this;
        }

        public mmLoadOptions AndGreaterEqual(string field1, string field2, mmValueType valueType)
        {
            GetCurrentConditions().AndGreaterEqual(ResolveField(field1), ResolveField(field2), valueType);
            return this;
        }

        // LESS VARIANTS

        public mmLoadOptions AndLess(string field, object? value)
        {
            GetCurrentConditions().AndLess(ResolveField(field), value);
            return this;
        }

        public mmLoadOptions AndLess(string field1, string field2, mmValueType valueType)
        {
            GetCurrentConditions().AndLess(ResolveField(field1), ResolveField(field2), valueType);
            return this;
        }

        // LESSEQUAL VARIANTS

        public mmLoadOptions AndLessEqual(string field, object? value)
        {
            GetCurrentConditions().AndLessEqual(ResolveField(field), value);
            return this;
        }

        public mmLoadOptions AndLessEqual(string field1, string field2, mmValueType valueType)
        {
            GetCurrentConditions().AndLessEqual(ResolveField(field1), ResolveField(field2), valueType);
            return this;
        }

        // NULL/NOTNULL

        public mmLoadOptions AndIsNull(string field)
        {
            // AndIsNull and AndIsNotNull map to the group's AndNull and AndNotNull.
            GetCurrentConditions().AndNull(ResolveField(field));
            return this;
        }

        public mmLoadOptions AndIsNotNull(string field)
        {
            GetCurrentConditions().AndNotNull(ResolveField(field));
            return this;
        }


        // LIKE/CONTAINS/STARTSWITH

        public mmLoadOptions AndLike(string field, string pattern)
        {
            // Only the field name is checked; the pattern or value itself is passed on as is.
            GetCurrentConditions().AndLike(ResolveField(field), pattern);
            return this;
        }

        public mmLoadOptions AndContains(string field, string value)
        {
            GetCurrentConditions().AndContains(ResolveField(field), value);
            return this;
        }

        public mmLoadOptions AndStartsWith(string field, string value)
        {
            GetCurrentConditions().AndStartsWith(ResolveField(field), value);
            return this;
        }



    }
}
