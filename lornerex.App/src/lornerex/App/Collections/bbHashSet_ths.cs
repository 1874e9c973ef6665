/*
 * Collects distinct items under a lock; ToListAndClear copies and empties in one locked step, so
 * no concurrent Add is lost between them.
 */
namespace lornerex.App.Collections;

public class bbHashSet_ths<T> {
	private readonly object lockObj = new();
	private readonly HashSet<T> set = new();

	public void Add(T item) {
		lock (lockObj) {
			set.Add(item);
		}
	}

	public List<T> ToListAndClear() {
		lock (lockObj) {
			var list = new List<T>(set);
			set.Clear();
			return list;
		}
	}

	public int Count {
		get {
			lock (lockObj) {
				return set.Count;
			}
		}
	}
}
