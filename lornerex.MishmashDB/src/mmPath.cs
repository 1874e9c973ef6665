using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Text;

namespace lornerex.MishmashDB;

/// <summary>
/// Výsledek resoluce cesty - obsahuje uid a načtený uzel
/// </summary>
public struct mmPathResult {
	/// <summary>
	/// Plain data carrier. As a struct it is copied on assignment, so setting a property on a copy
	/// does not change the original.
	/// </summary>
	public string NodeId { get; set; }   // UID nalezeného uzlu
	public mmNode Node { get; set; }     // načtený uzel (null pokud nenalezen)
	public bool IsFromCache { get; set; }            // false pokud keycache nebyl použit a bylo prováděno skutečné hledání

	public mmPathResult(string nodeId, mmNode node=null, bool isFromCache=false) {
		this.NodeId = nodeId;
		this.Node = node;
		this.IsFromCache = isFromCache;
	}
}
/// <summary>
/// Reprezentuje jedno hierarchické jméno v MishMash cestě.
/// Může být konstantní název nebo wildcard s volitelným aliasem.
/// </summary>
public class mmPathItem {
	/// <summary>
	/// Název adresáře/hierarchického jména.
	/// Pro wildcard bez aliasu: "*"
	/// Pro wildcard s aliasem: "*FF" kde "FF" je alias
	/// </summary>
	public string Name { get; set; }

	/// <summary>
	/// True pokud tento item je wildcard (obsahuje "*")
	/// </summary>
	public bool IsWildcard { get; set; }

	/// <summary>
	/// True pokud je to konstantní název bez wildcard
	/// </summary>
	[JsonIgnore]
	public bool IsConstant => !IsWildcard;

	/// <summary>
	/// True pokud wildcard má alias (formát "*NAME")
	/// </summary>
	[JsonIgnore]
	public bool HasAlias => IsWildcard && Name != "*";

	/// <summary>
	/// Alias pro wildcard segmenty (null pokud není alias)
	/// Pro wildcard bez aliasu: null
	/// Pro wildcard s aliasem: "FF" pro "*FF"
	/// </summary>
	[JsonIgnore]
	public string? Alias => HasAlias ? Name : null;


	/// <summary>
	/// Parameterless constructor with settable properties, so the item can be built by JSON
	/// deserialization.
	/// </summary>
	public mmPathItem() { 
		Name = String.Empty;
		IsWildcard = false;
	}
	public mmPathItem(string name, bool isWildcard) {
		// Null is stored as an empty name, so Name is never null after this constructor.
		Name = name ?? String.Empty;
		IsWildcard = isWildcard;

	}

	/// <summary>
	/// Vytvoří nový konstantní path item
	/// </summary>
	/// <param name="name">Název adresáře</param>
	public static mmPathItem CreateConstant(string name) {
		return new mmPathItem(name, false);
	}

	/// <summary>
	/// Vytvoří nový wildcard path item bez aliasu
	/// </summary>
	public static mmPathItem CreateWildcard() {
		return new mmPathItem("*", true);
	}

	/// <summary>
	/// Vytvoří nový wildcard path item s aliasem
	/// </summary>
	/// <param name="alias">Alias pro wildcard (např. "FF" pro "*FF")</param>
	public static mmPathItem CreateWildcardAlias(string alias) {
		// The alias is stored in Name without the leading '*'. ToString adds the '*' back, so
		// "*FF" round-trips.
		return new mmPathItem(alias, true);
	}

	/// <summary>
	/// Vrací string reprezentaci path item
	/// </summary>
	public override string ToString() {
		if (!IsWildcard)
			return Name;

		if (HasAlias)
			return "*" + Name;

		return "*";
	}
}

/// <summary>
/// Reprezentuje celou cestu uchovávanou v databázových polích _path (mmPath) a _lookup (mmPathUid).
/// </summary>
public class mmPath {
	/// <summary>
	/// Seznam pathitem reprezentujících jednotlivé prvky cesty
	/// </summary>
	public List<mmPathItem> Items { get; set; }

	#region Constructor 

	/// <summary>
	/// Vytvoří novou prázdnou cestu
	/// </summary>
	public mmPath() {
		Items = new List<mmPathItem>();
	}

	/// <summary>
	/// Vytvoří novou cestu s daným seznamem položek
	/// </summary>
	/// <param name="items">Seznam položek path</param>
	public mmPath(List<mmPathItem> items) {
		Items = items ?? new List<mmPathItem>();
	}

	#endregion Constructor
	/// <summary>
	/// Parsuje string cestu do mmPath objektu
	/// Podporuje konstantní názvy i wildcards s aliasy
	/// 
	/// Příklady:
	/// "Adresar1\GUID1\GUID2" -> mmPath s konstantními items
	/// "\\GUID1" -> mmPath s jedním konstantním item
	/// "\\*FF\\abc" -> mmPath s prvním wildcard alias "FF", pak konstant "abc"
	/// </summary>
	/// <param name="path">String cesta k parsování</param>
	/// <returns>Nově vytvořený mmPath objekt</returns>
	/// <exception cref="ArgumentException">Pokud cesta obsahuje prázdné segmenty nebo nedovolené znaky</exception>
	public static mmPath Parse(string path) {
		// Leading and trailing backslashes are optional and stripped. For example, "\A\*FF\"
		// parses to [A, *FF].
		var mmPath=new mmPath();

		if (string.IsNullOrEmpty(path))
			return mmPath;

		// Odstraníme leading/trailing whitespace
		path = path.Trim();
		if (string.IsNullOrEmpty(path))
			return mmPath;

		// Handling edge cases
		if (path == @"\")
			return mmPath; // Prázdná cesta

		// Odstraníme počáteční a koncové znaky \
		if (path.StartsWith(@"\"))
			path = path.Substring(1);
		// Only one trailing backslash is removed. "A\\" becomes "A\", which splits to an empty
		// segment and throws.
		if (path.EndsWith(@"\"))
			path = path.Substring(0, path.Length - 1);

		// Split na segmenty
		var segments = path.Split('\\');

		// Inner whitespace-only segments throw. For "A\\B" the reported position is 1.
		foreach (var segment in segments) {
			var trimmedSegment = segment.Trim();

			if (string.IsNullOrEmpty(trimmedSegment))
				throw new ArgumentException($"mmPath.Parse: Empty segment in path '{path}' at position {Array.IndexOf(segments, segment)}");

			// Validace dle tabulky:
			ValidateSegment(trimmedSegment);

			var pathItem = ParseSegment(trimmedSegment);
			mmPath.Items.Add(pathItem);
		}

		return mmPath;
	}

	/// <summary>
	/// A lone "*" is an unaliased wildcard. A '*' followed by text becomes an alias, and the alias
	/// text is trimmed.
	/// </summary>
	private static  mmPathItem ParseSegment(string segment) {
		// Case 5 & 6: Čistý wildcard nebo wildcard s aliasem
		if (segment == "*") {
			return mmPathItem.CreateWildcard();
		}

		// Even "* " never reaches here as an empty alias, because segments arrive already trimmed.
		if (segment.StartsWith("*") && segment.Length > 1) {
			var alias = segment.Substring(1).Trim();
			if (string.IsNullOrEmpty(alias))
				throw new ArgumentException($"Prázdný alias v wildcard segmentu '{segment}'");

			return mmPathItem.CreateWildcardAlias(alias);
		}

		// Case 1: Konstantní název
		return mmPathItem.CreateConstant(segment);
	}

	/// <summary>
	/// Segments come from Split('\\'), so from Parse they can never contain '\'. The check matters
	/// only for other callers.
	/// </summary>
	private static void ValidateSegment(string segment) {
		// Zkontrolujeme, že segment neobsahuje neplatné kombinace
		if (!segment.StartsWith("*") && segment.Contains(@"\"))
			throw new ArgumentException($"Segment '{segment}' obsahuje zakázaný znak '\\'");
	}

	#region Helper Properties

	/// <summary>
	/// True pokud cesta je prázdná (nemá žádné items)
	/// </summary>
	public bool IsEmpty => Items.Count == 0;

	/// <summary>
	/// True pokud všechny items v cestě jsou konstantní (bez wildcards)
	/// </summary>
	public bool IsExact => Items.All(i => i.IsConstant);

	/// <summary>
	/// True pokud cesta obsahuje alespoň jeden wildcard
	/// </summary>
	public bool HasWildcards => Items.Any(i => i.IsWildcard);

	/// <summary>
	/// Vrací seznam všech aliasů v cestě (wildcards s aliasy)
	/// </summary>
	public List<string> Aliases {
		// HasAlias already implies a non-null Alias. The extra null test only satisfies
		// nullability.
		get {
			return Items.Where(i => i.HasAlias && i.Alias != null)
						.Select(i => i.Alias!)
						.ToList();
		}
	}

	/// <summary>
	/// Vrací délku cesty (počet items)
	/// </summary>
	public int Length => Items.Count;

	/// <summary>
	/// Vyhledá item podle alias
	/// </summary>
	/// <param name="alias">Alias k vyhledání</param>
	/// <returns>První item s daným alias nebo null pokud není nalezen</returns>
	public mmPathItem? FindByAlias(string alias) {
		// Matches only aliased wildcards, because Alias is null for constants and for a bare "*".
		return Items.FirstOrDefault(item => item.Alias == alias);
	}

	/// <summary>
	/// Formátuje cestu jako string
	/// </summary>
	public override string ToString() {
		// Prázdná cesta
		if (IsEmpty)
			return @"\";

		// Output always has a leading '\' and no trailing one. An empty path gives "\". Parse
		// reads this form back to an equal path.
		var result = new StringBuilder(@"\");
		for (int i = 0; i < Items.Count; i++) {
			if (i > 0)
				result.Append(@"\");
			result.Append(Items[i].ToString());
		}
		return result.ToString();
	}

	/// <summary>
	/// Formátuje cestu jako string s omezenou hloubkou (počet items k zobrazení)
	/// </summary>
	/// <param name="depth">Maximální počet items k zobrazení (od začátku)</param>
	/// <returns>String reprezentace cesty omezené na daný počet items</returns>
	public string ToString(int depth = -1) {
		// Passing -1 shows all items. Any other depth of zero or less gives "\". For example,
		// depth 2 on \A\B\C gives "\A\B".
		if (depth == -1)
			depth = Items.Count;

		if (depth <= 0 || IsEmpty)
			return @"\";

		var itemsToShow = Math.Min(depth, Items.Count);
		var result = new StringBuilder(@"\");

		for (int i = 0; i < itemsToShow; i++) {
			if (i > 0)
				result.Append(@"\");
			result.Append(Items[i].ToString());
		}

		return result.ToString();
	}
	#endregion Helper Properties

	#region Path Operations

	/// <summary>
	/// Přičte nový item na konec cesty
	/// </summary>
	/// <param name="segment">Nový segment cesty</param>
	/// <returns>Nový mmPath objekt s přidaným segmentem</returns>
	public mmPath Append(string segment) {
		// Vytvoříme kopii existujících items
		var newItems = new List<mmPathItem>(Items);

		// Parsujeme nový segment - akceptuje jakýkoliv validní segment
		var trimmedSegment = segment.Trim();
		// Unlike Parse, this does no empty check. An empty string becomes a constant item with an
		// empty name.
		var newItem = ParseSegment(trimmedSegment);
		newItems.Add(newItem);

		return new mmPath(newItems);
	}

	/// <summary>
	/// Přičte nový item na konec cesty
	/// </summary>
	/// <param name="item">Nový mmPathItem objekt</param>
	/// <returns>Nový mmPath objekt s přidaným itemem</returns>
	public mmPath Append(mmPathItem item) {
		// Both Append overloads return a new path and leave this one unchanged. Items themselves
		// are shared, not cloned.
		var newItems = new List<mmPathItem>(Items) { item };
		return new mmPath(newItems);
	}

	/// <summary>
	/// Vráti podcestu start až po <paramref name="length"/>. <paramref name="length"/> musí být >= než 0 a pokud je <paramref name="length"/> větší než délka cesty,
	/// pak metoda vrací celou cestu. Pokud je <paramref name="length"/> == 0, pak metoda vrací prázdnou cestu.
	/// </summary>
	public mmPath Substring(int length) {
		// Keeps the first length items, clamped to the range 0..Count. Substring(2) on \A\B\C
		// gives \A\B.
		if (length <= 0)
			return new mmPath(); // Return empty path
		if (length >= Items.Count)
			return new mmPath(new List<mmPathItem>(Items)); // Return full path

		return new mmPath(Items.Take(length).ToList());
	}

	/// <summary>
	/// Extrahuje podcestu od startIndex až po length
	/// </summary>
	/// <param name="startIndex">Počáteční index (0-based)</param>
	/// <param name="length">Délka podcesty (počet items)</param>
	/// <returns>Podcesta nebo prázdná cesta pokud jsou indexy neplatné</returns>
	public mmPath Substring(int startIndex, int length = -1) {
		// An out-of-range start gives an empty path rather than throwing. Substring(1) on \A\B\C
		// gives \B\C, and Substring(1,1) gives \B.
		if (startIndex < 0 || startIndex >= Items.Count)
			return new mmPath();

		if (length == -1)
			return new mmPath(Items.Skip(startIndex).ToList());

		if (length <= 0)
			return new mmPath();

		return new mmPath(Items.Skip(startIndex).Take(length).ToList());
	}

	/// <summary>
	/// Vrací cestu rodiče (všechno kromě posledního segmentu)
	/// </summary>
	/// <returns>Cesta rodiče nebo prázdná cesta pokud není rodič</returns>
	public mmPath GetParentPath() {
		if (IsEmpty)
			return new mmPath();

		if (Items.Count == 1)
			return new mmPath(); // Rodičem je root

		return new mmPath(Items.Take(Items.Count - 1).ToList());
	}

	/// <summary>
	/// Vrací poslední segment cesty (jméno nebo alias)
	/// </summary>
	/// <returns>Poslední segment (včetně aliasu pokud je wildcard)</returns>
	public string? GetLastSegmentName() {
		if (IsEmpty)
			return null;

		var lastItem = Items.Last();
		// For an aliased wildcard this returns the bare alias ("FF"), not "*FF".
		return lastItem.Name;
	}

	#endregion Path Operations

	#region Equality

	public override bool Equals(object? obj) {
		if (obj is mmPath other) {
			// Compares by value and in order: name, case-sensitively, and the wildcard flag. A
			// constant "FF" differs from the alias "*FF".
			if (Items.Count != other.Items.Count)
				return false;

			for (int i = 0; i < Items.Count; i++) {
				if (Items[i].Name != other.Items[i].Name ||
					Items[i].IsWildcard != other.Items[i].IsWildcard)
					return false;
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Mixes the same fields Equals compares, so equal paths give equal hashes. The unchecked block
	/// lets the arithmetic overflow and wrap instead of throwing.
	/// </summary>
	public override int GetHashCode() {
		unchecked {
			int hashCode = 17;
			foreach (var item in Items) {
				hashCode = hashCode * 23 + (item.Name?.GetHashCode() ?? 0);
				hashCode = hashCode * 23 + item.IsWildcard.GetHashCode();
			}
			return hashCode;
		}
	}

	#endregion Equality
}
