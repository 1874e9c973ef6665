/*
 * Keeps the most recent items up to a fixed capacity, overwriting the oldest once full; every read
 * and write holds one lock, and GetAll reuses GetLast with no limit.
 */
namespace lornerex.App.Collections;

public class bbCircularBuffer_ths<T> {
	private readonly T[] _buffer;
	private int _head;
	private int _count;
	private readonly object _lock = new();

	public bbCircularBuffer_ths(int capacity = 10) {
		if (capacity <= 0)
			throw new ArgumentException("Capacity must be positive");
		_buffer = new T[capacity];
	}

	public void Add(T item) {
		lock (_lock) {
			_buffer[_head] = item;
			_head = (_head + 1) % _buffer.Length;
			if (_count < _buffer.Length)
				_count++;
		}
	}

	public List<T> GetAll(bool newestFirst = true) {
		return GetLast(int.MaxValue, newestFirst);
	}

	public List<T> GetLast(int count, bool newestFirst = true) {
		lock (_lock) {
			if (count <= 0)
				return new List<T>();
			int actualCount = Math.Min(count, _count);
			var result = new List<T>(actualCount);

			if (newestFirst) {
				// Начиная с последнего добавленного, идём назад
				for (int i = 0; i < actualCount; i++) {
					// Adding the length keeps the index non-negative, as i stays below the count.
					// Example: capacity 3 after adding a, b, c, d holds [d, b, c] with head 1, so
					// this yields d, c, b.
					int index = (_head - 1 - i + _buffer.Length) % _buffer.Length;
					result.Add(_buffer[index]);
				}
			}
			else {
				// Начиная с самого старого элемента в выборке, идём вперёд
				for (int i = actualCount - 1; i >= 0; i--) {
					int index = (_head - 1 - i + _buffer.Length) % _buffer.Length;
					result.Add(_buffer[index]);
				}
			}

			return result;
		}
	}

	public int Count {
		get {
			lock (_lock) {
				return _count;
			}
		}
	}

	public int Capacity {
		get {
			lock (_lock) {
				return _buffer.Length;
			}
		}
	}
}
