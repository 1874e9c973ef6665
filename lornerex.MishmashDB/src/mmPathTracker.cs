using System;
using System.Collections.Generic;
using System.Linq;

namespace lornerex.MishmashDB;

/// <summary>
/// Položka v trackeru - node s volitelným aliasem
/// </summary>
public class mmPathTrackerItem {
	public mmNode Node { get; }
	public string? Alias { get; }

	public mmPathTrackerItem(mmNode node, string? alias = null) {
		Node = node;
		Alias = alias;
	}

	/// <summary>
	/// Získá hodnotu vlastnosti z uzlu reprezentovaného tímto item
	/// </summary>
	/// <param name="propertyPath">Cesta k vlastnosti v JSON struktuře</param>
	/// <param name="type">Typ hodnoty (BOOL, NUMBER, DATETIME, STRING)</param>
	/// <returns>Hodnota vlastnosti jako mmValue</returns>
	internal mmValue GetValue(string propertyPath, mmValueType type) {
		// "Identity" is a reserved name. It returns the node's LOCAL_IDENTITY, so a JSON property
		// of that name cannot be read this way.
		if(propertyPath== "Identity") 
			return mmValue.FromString(Node.LOCAL_IDENTITY);
		return Node.JSON_DATA.GetValue(propertyPath, type);

	}
}

/// <summary>
/// Stack uzlů pro sledování cesty během traverzování
/// </summary>
public class mmPathTracker {
	/// <summary>
	/// Used as a stack: Enter pushes and Leave pops the last item. Alias lookups search from the
	/// top, so the innermost capture of a repeated alias wins.
	/// </summary>
	private List<mmPathTrackerItem> _items = new();

	#region Statistics

	/// <summary>
	/// Celkový počet navštívených uzlů
	/// </summary>
	public int StatsNodesVisited { get; private set; }

	/// <summary>
	/// Počet uzlů odmítnutých FAST filtrem (alias mismatch)
	/// </summary>
	public int StatsNodesSkipped { get; set; }

	/// <summary>
	/// Počet uzlů úspěšně namached
	/// </summary>
	public int StatsNodesMatched { get; set; }

	#endregion

	/// <summary>
	/// Vkládá node na stack s volitelným aliasem
	/// </summary>
	/// <param name="node">Node k provedení pushu</param>
	/// <param name="alias">Volitelný alias pro named capture group (např. "GUID1", "FILTER")</param>
	public void Enter(mmNode node, string? alias = null) {
		// The visit counter only grows. Leave never lowers it, so it counts every node entered.
		StatsNodesVisited++;
		_items.Add(new mmPathTrackerItem(node, alias));
	}

	/// <summary>
	/// Odstraňuje node ze stacku
	/// </summary>
	public void Leave() {
		// Every Enter must be paired with exactly one Leave. An extra Leave throws instead of
		// silently doing nothing.
		if (_items.Count == 0)
			throw new InvalidOperationException("mmPathTracker.Leave: Stack is empty");
		_items.RemoveAt(_items.Count - 1);
	}

	// === Content Root Relative Access ===

	/// <summary>
	/// Aktuální hloubka (počet uzlů na stacku)
	/// </summary>
	public int Depth => _items.Count;

	/// <summary>
	/// Index base položky pro Content root - relativní adresování se počítá od této base
	/// </summary>
	public int BaseIndex { get; private set; }

	/// <summary>
	/// Nastaví base pro Content root - relativní indexy se budou počítat od této pozice
	/// </summary>
	public void SetContentBase() => BaseIndex = _items.Count;

	/// <summary>
	/// Aktuální hloubka relativní k base
	/// </summary>
	public int RelativeDepth => _items.Count - BaseIndex;

	/// <summary>
	/// Vrací item na relativním indexu od base pro Content expression evaluation
	/// </summary>
	/// <param name="relativeIndex">Relativní index od base (0, 1, 2...)</param>
	/// <returns>Item na daném relativním indexu nebo null</returns>
	/// <remarks>
	/// Používá se pro Content expressions - nezávisle na adresář hloubce.
	/// relativeIndex 0 = první uzel po Content root, 1 = druhý atd.
	/// </remarks>
	public mmPathTrackerItem? GetRelativeItem(int relativeIndex) {
		// Relative to the mark set by SetContentBase. With base 3 and depth 5, index 1 maps to
		// item 4, and index 2 gives null.
		int actualIndex = BaseIndex + relativeIndex;
		if (actualIndex < 0 || actualIndex >= _items.Count)
			return null;
		return _items[actualIndex];
	}

	/// <summary>
	/// Aktuální (poslední přidaný) uzel
	/// </summary>
	public mmPathTrackerItem? Current => _items.Count > 0 ? _items[^1] : null;

	/// <summary>
	/// Vrací string reprezentaci aktuální cesty (koncatenace identity jmen ze všech items)
	/// </summary>
	public string CurrentPath =>
		string.Join("\\", _items.Select(i => i.Node.LOCAL_IDENTITY));

	/// <summary>
	/// Vrací uzel podle aliasu - <c>GetNode("GUID1")</c>
	/// </summary>
	/// <param name="alias">Alias uzlu (např. "GUID1", "FILTER")</param>
	/// <returns>Uzel s daným aliasem nebo null</returns>
	public mmNode? GetNode(string? alias) {
		// Passing null matches the first unaliased item found from the top.
		for (int i = _items.Count - 1; i >= 0; i--) {
			if (_items[i].Alias == alias)
				return _items[i].Node;
		}
		return null;
	}

	/// <summary>
	/// Kontroluje existenci uzlu s daným aliasem
	/// </summary>
	/// <param name="alias">Alias uzlu</param>
	/// <returns>True pokud uzel s daným aliasem existuje</returns>
	public bool HasAlias(string alias) {
		for (int i = _items.Count - 1; i >= 0; i--) {
			if (_items[i].Alias == alias)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Najde item s daným aliasem (včetně node a hodnoty)
	/// </summary>
	/// <param name="alias">Alias k vyhledání (např. "GUID1", "FILTER")</param>
	/// <returns>Item s daným aliasem nebo null pokud není nalezen</returns>
	public mmPathTrackerItem? FindByAlias(string alias) {
		for (int i = _items.Count - 1; i >= 0; i--) {
			if (_items[i].Alias == alias)
				return _items[i];
		}
		return null;
	}

	/// <summary>
	/// Získá hodnotu vlastnosti z uzlu podle aliasu a property path.
	/// Syntax: alias.property.path (bez aliasu se použije poslední uzel s aliasem)
	/// Příklady: "GUID1.name", "GUID1.age", "FILTER.status"
	/// </summary>
	/// <param name="fieldRef">alias.property.path nebo jen property path</param>
	/// <param name="type">Očekávaný typ hodnoty (BOOL, NUMBER, DATETIME, STRING)</param>
	/// <returns>mmValue s hodnotou nebo null pokud uzel neexistuje</returns>
	public mmValue? GetValue(string fieldRef, mmValueType type) {
		// "A.b.c" splits only at the first dot into alias "A" and path "b.c".
		mmNode? node = null;
		string propertyPath;

		// Detect alias syntax (contains dot)
		if (fieldRef.Contains('.')) {
			var parts = fieldRef.Split('.', 2);
			node = GetNode(parts[0]);
			propertyPath = parts[1];
		} else {
			// If no alias specified, try to find any aliased node as fallback
			node = _items.LastOrDefault(i => i.Alias != null)?.Node;
			propertyPath = fieldRef;
		}

		if (node == null) {
			return null; // Node not found or available
		}
		if (propertyPath == "Identity")
			return mmValue.FromString(node.LOCAL_IDENTITY);

		return node.JSON_DATA.GetValue(propertyPath, type);
	}

	/// <summary>
	/// Uniformní metoda pro přístup k uzlu podle aliasu s property path.
	/// Syntax: GetValue("GUID1", "name") nebo GetValue("GUID1", "nested.key.path") nebo GetValue("GUID1", "Identity")
	/// </summary>
	/// <param name="alias">Alias uzlu (např. "GUID1", "FILTER")</param>
	/// <param name="propertyPath">Cesta k vlastnosti (např. "name" nebo "nested.key" nebo "Identity")</param>
	/// <param name="type">Očekávaný typ hodnoty (BOOL, NUMBER, DATETIME, STRING)</param>
	/// <returns>mmValue s hodnotou pokud alias i path existují/validní</returns>
	/// <exception cref="ArgumentException">Pokud alias není nalezen nebo propertyPath je prázdná</exception>
	internal mmValue? GetValue(string alias, string propertyPath, mmValueType type) {
		// Unlike the public overload, this one throws when the alias is missing instead of
		// returning null.
		if (string.IsNullOrWhiteSpace(alias))
			throw new ArgumentException($"mmPathTracker.GetValue: Empty alias");

		if (string.IsNullOrWhiteSpace(propertyPath))
			throw new ArgumentException($"mmPathTracker.GetValue: Empty property path for alias '{alias}'");

		var item = FindByAlias(alias);
		if (item == null) {
			throw new ArgumentException($"mmPathTracker.GetValue: Alias '{alias}' not found in tracker. Available aliases: {string.Join(", ", _items.Where(i => i.Alias != null).Select(i => i.Alias))}");
		}
		return item.GetValue(propertyPath, type);
	}



}
