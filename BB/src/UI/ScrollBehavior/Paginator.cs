/*
 * Tracks the start offset of the current page along one axis, with page and content sizes set by
 * SetParams. Stepping and offset arithmetic go to a calculation strategy,
 * DefaultCalculationStrategy unless one is passed in. Only CalculateNext receives the content
 * size.
 */
using System;

namespace BB.UI.ScrollBehavior {
	public class Paginator : IPaginator {
		public float Current { get; private set; }
		public int PageSize { get; private set; }
		/// <summary>
		/// E.g. Current 300, page 300 and content 800 give 600 &lt; 800, so true.
		/// </summary>
		public bool CanShowNext => Current + PageSize < _contentSize;
		public bool CanShowPrevious => Current > 0;

		private readonly ICalculationStrategy _calculationStrategy;

		private int _contentSize;

		public Paginator(int current, ICalculationStrategy calculationStrategy) {
			Current = current;
			_calculationStrategy = calculationStrategy;
		}

		public Paginator(int current) : this(current, new DefaultCalculationStrategy()) {
		}

		public Paginator() : this(0) {
		}

		public void SetParams(int pageSize, int contentSize) {
			PageSize = pageSize;
			_contentSize = contentSize;
		}

		public void Next() {
			Current = CalculateNext(Current, PageSize);
		}

		public void Previous() {
			Current = CalculatePrevious(Current, PageSize);
		}

		public float CalculateNext(float current, float delta) {
			return _calculationStrategy.CalculateNext(current, delta, _contentSize);
		}

		public float CalculatePrevious(float current, float delta) {
			return _calculationStrategy.CalculatePrevious(current, delta);
		}

		public void Reset(float startOffset = default(float)) {
			Current = startOffset;
		}

		public void FirstPage() {
			Reset();
		}

		public void LastPage() {
			// Integer division gives the start of the last page, which may hold only part of a
			// page; content of whole pages ends on a full page. A PageSize of zero throws.
			Current = (_contentSize - 1) / PageSize * PageSize;
		}

		public void GoToPage(int pageNo) {
			// Capped at the last page start; e.g. page 300, content 800 and pageNo 5 give
			// min(1500, 600) = 600.
			Current = Math.Min(pageNo * PageSize, (_contentSize - 1) / PageSize * PageSize);
		}
	}
}
