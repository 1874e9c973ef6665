using System.Diagnostics;

namespace lornerex.App.Data;


/// <summary>
/// Holds the column set and keeps three orderings on it: RawOrder (insertion), SortOrder (sort
/// priority) and GroupOrder (group hierarchy, then sort priority).
/// </summary>
public class bbDataHeader {
	private List<bbDataColumn> rawColumns = new();

	/// <summary>
	/// Names must be unique because every lookup goes through FindByName, which returns the first
	/// match.
	/// </summary>
	private void CheckDuplicateName(bbDataColumn column) {
		if (rawColumns.Any(c => c.Name == column.Name)) {
			throw new InvalidOperationException($"Column with name '{column.Name}' already exists");
		}
	}

	public bbDataColumn AddColumn<T>(Func<T, object> getter, string name) {
		var column = bbDataColumn.Create(getter, name);
		CheckDuplicateName(column);
		// A new column gets the next SortOrder, so it starts as the lowest sort priority until
		// NormalizeOrder renumbers it.
		column.SortOrder = rawColumns.Count;
		column.RawOrder = rawColumns.Count;
		rawColumns.Add(column);
		return column;
	}

	public bbDataColumn AddColumn(string propertyName, Type targetType, string? name = null) {
		var column = bbDataColumn.Create(propertyName, targetType, name);
		CheckDuplicateName(column);
		column.SortOrder = rawColumns.Count;
		column.RawOrder = rawColumns.Count;
		rawColumns.Add(column);
		return column;
	}

	/// <summary>A column keyed by a number (the number is its name; the vehicle downloads list keys its columns so).</summary>
	public bbDataColumn AddColumn(int propertyName, string? name = null) => AddColumn(propertyName.ToString(System.Globalization.CultureInfo.InvariantCulture), name);

	public bbDataColumn AddColumn<T>(Func<T, object> getter, int name) => AddColumn(getter, name.ToString(System.Globalization.CultureInfo.InvariantCulture));

	public bbDataColumn AddColumn(string propertyName, string? name = null) {
		var column = bbDataColumn.Create(propertyName, name);
		CheckDuplicateName(column);
		column.SortOrder = rawColumns.Count;
		column.RawOrder = rawColumns.Count;
		rawColumns.Add(column);
		return column;
	}

	public bbDataColumn? FindByName(string columnName) {
		return rawColumns.FirstOrDefault(c => c.Name == columnName);
	}

	public void UpdateLocCaptions() {
		foreach (var column in rawColumns) {
			column.UpdateLocCaption();
		}
	}

	/// <summary>
	/// Ordering by PropertyName makes the identity string independent of the order the columns were
	/// added in.
	/// </summary>
	public List<bbDataColumn> FindIdentities() {
		return rawColumns.Where(c=>c.IsIdentity).OrderBy(c=>c.PropertyName).ToList();
	}

	/// <summary>
	/// Renumbers every column so that groups come first, then fixed sorts, then normal sorts.
	/// Groups get SortOrder -1 and fixed sorts get -2, so the normal sorts run 0..n-1 with no gaps.
	/// For example, SortOrders 3, 5 and 9 on three normal columns become 0, 1 and 2.
	/// </summary>
	private void NormalizeOrder() {
		// Collect groups sorted by level first (for proper hierarchy)
		var groups = rawColumns.Where(c => c.IsGroup).OrderBy(c => c.GroupOrder).ThenBy(c => c.RawOrder).ToList();
		
		// Collect fixed sort columns (sort by current SortOrder position) - only non-group columns
		var fixedSorts = rawColumns
			.Where(c => !c.IsGroup && c.IsFixedSort)
			.OrderBy(c => c.RawOrder)
			.ToList();
		
		// Collect normal sort columns (sorted by current SortOrder) - only non-group columns
		var normalSorts = rawColumns
			.Where(c => !c.IsGroup && !c.IsFixedSort)
			.OrderBy(c => c.SortOrder)
			.ThenBy(c => c.RawOrder)
			.ToList();
		
		// Update GroupOrder for all columns based on their position: groups, then fixed sorts, then normal sorts
		// This ensures groups have proper sequential GroupOrder for hierarchy
		var allGroups = groups.Concat(fixedSorts).Concat(normalSorts).ToList();
		// GroupOrder spans all columns and not just groups, so non-group columns get values after
		// the last group.
		for (int i = 0; i < allGroups.Count; i++) {
			allGroups[i].GroupOrder = i;
		}
		
		// Normalize SortOrder: groups get -1, fixed sorts get -2, normal sorts start from 0
		for (int i = 0; i < groups.Count; i++) {
			groups[i].SortOrder = -1;
		}
		for (int i = 0; i < fixedSorts.Count; i++) {
			fixedSorts[i].SortOrder = -2;
		}
		for (int i = 0; i < normalSorts.Count; i++) {
			normalSorts[i].SortOrder = i;
		}
	}

	/// <summary>
	/// Clicking a column that is already primary flips its direction. Any other column is promoted
	/// to SortOrder 0 and the rest keep their relative order.
	/// </summary>
	public void ToggleSort(string columnName) {
		var column = FindByName(columnName);
		if (column == null) return;
		
		// Groups don't participate in sorting - they only determine grouping
		if (column.IsGroup) {
			// For groups, cycle through Ascending/Descending
			if (column.SortDirection == bbDataSortDirection.Descending) {
				column.SortDirection = bbDataSortDirection.Ascending;
			} else {
				column.SortDirection = bbDataSortDirection.Descending;
			}
			return;
		}
		
		// Normal columns participate in sorting
		if (column.SortOrder == 0) {
			// Already primary sort, toggle direction
			if (column.SortDirection == bbDataSortDirection.Descending) {
				column.SortDirection = bbDataSortDirection.Ascending;
			} else {
				column.SortDirection = bbDataSortDirection.Descending;
			}
		} else {
			// Move to primary position (increment all columns)
			foreach (var c in rawColumns) {
				c.SortOrder++;
			}
			
			column.SortOrder = 0;
		}
		
		// Normalize to fix groups and other inconsistencies
		NormalizeOrder();
	}

	/// <summary>
	/// Unlike ToggleSort, this promotes group columns as well, but NormalizeOrder resets their
	/// SortOrder to -1 straight after.
	/// </summary>
	public void Sort(int columnName, bbDataSortDirection direction = bbDataSortDirection.Descending) => Sort(columnName.ToString(System.Globalization.CultureInfo.InvariantCulture), direction);

	public void Sort(string columnName, bbDataSortDirection direction = bbDataSortDirection.Descending) {
		var column = FindByName(columnName);
		if (column == null) return;
		
		// Move to primary position (increment all columns)
		foreach (var c in rawColumns) {
			c.SortOrder++;
		}

		column.SortOrder = 0;
		column.SortDirection = direction;
		
		// Normalize to fix groups and other inconsistencies
		NormalizeOrder();
	}

	/// <summary>
	/// Toggles grouping for a column
	/// </summary>
	public void ToggleGroup(string columnName) {
		var column = FindByName(columnName);
		if (column == null) return;
		
		// Toggle grouping
		column.IsGroup = !column.IsGroup;

		// Normalize to fix groups and other inconsistencies
		NormalizeOrder();
	}

	/// <summary>
	/// Gets columns sorted for display: groups first (by GroupOrder), then non-group columns (by RawOrder)
	/// </summary>
	public List<bbDataColumn> GetDisplayHeader() {
		// Each getter normalizes first, so callers never see stale orders left by direct edits to
		// column properties.
		NormalizeOrder();
		
		// For UI display: groups first sorted by GroupOrder, then non-group sorted by RawOrder
		var result = rawColumns
			.OrderBy(c => c.IsGroup ? 0 : 1)  // Groups first
			.ThenBy(c => c.IsGroup ? c.GroupOrder : c.RawOrder)
			.ToList();
		
		return result;
	}

	/// <summary>
	/// Gets columns sorted for sorting, optionally excluding non-group columns
	/// </summary>
	/// <param name="groupsOnly">If true, returns only group columns sorted by GroupOrder</param>
	public List<bbDataColumn> GetSortHeader(bool groupsOnly)  {
		NormalizeOrder();

		if (groupsOnly) {
			// Only group columns, sorted by GroupOrder
			return rawColumns
				.Where(c => c.IsGroup)
				.OrderBy(c => c.GroupOrder)
				.ToList();
		}
		else {
			// All columns: groups first, then non-group by SortOrder (FixedSort first)
			var result = rawColumns
				.OrderBy(c => c.IsGroup ? 0 : 1)
				.ThenBy(c => c.IsGroup ? c.GroupOrder : c.SortOrder)
				.ToList();
			return result;
		}
	}

	/// <summary>
	/// Gets only group columns sorted by GroupOrder
	/// </summary>
	public List<bbDataColumn> GetGroupHeader() {
		NormalizeOrder();
		return rawColumns
			.Where(c => c.IsGroup)
			.OrderBy(c => c.GroupOrder)
			.ToList();
	}

	/// <summary>
	/// A null row is always rejected. Any other row passes only if every column that has a filter
	/// accepts it; a column with no filter is skipped.
	/// </summary>
	public bool FilterRow(object obj) {
		if (obj == null) return false;

		foreach (var column in rawColumns) {
			if (column.Filter != null) {
				if (!column.FilterRow(obj))
					return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Builds the key that row ids and selection depend on. With identity columns it joins their
	/// values with "|", for example "7|null" for values 7 and null. With none it falls back to the
	/// hash code, and a null object gets a fresh Guid every call, so such ids are not stable across
	/// refreshes.
	/// </summary>
	public string MakeIdentity(object obj, List<bbDataColumn>? identityColumns = null) {
		if (obj == null)
			return Guid.NewGuid().ToString();

		identityColumns = identityColumns ?? FindIdentities();
		if (identityColumns.Count == 0)
			return obj.GetHashCode().ToString();

		var parts = new List<string>();
		
		foreach (var column in identityColumns) {
			var value = column.GetValue(obj);
			parts.Add(value?.ToString() ?? "null");
		}
		
		return string.Join("|", parts);
	}
}


/// <summary>
/// A node of the view tree. Only group rows carry a Children list, and for a group row Data is the
/// first data object that fell into that group.
/// </summary>
public class bbDataSourceRow {
	public string Id { get; } // ID обязательно строка - так как в groups это может быть ключ группировки
	public object? Data { get; }
	public bool IsGroup => GroupColumn != null; // Группа - это строка по которой происходит sorting или filtering
	public int GroupLevel { get; } // Глубина вложенности (0 = корень)
	public bbDataColumn? GroupColumn { get; } // Колонка по которой происходит группировка (для групповых строк)
	public List<bbDataSourceRow>? Children { get; } // Дочерние строки

	public bbDataSourceRow(string id, object? data, bbDataColumn? groupColumn = null, int groupLevel = 0) {
		Id = id;
		Data = data;
		GroupColumn = groupColumn;
		GroupLevel = groupLevel;
		
		if (groupColumn != null)
			Children = new List<bbDataSourceRow>();
	}
}


/// <summary>
/// View model over Data: filter, then sort, then group into Tree, then flatten by expanded state
/// into VisibleRows. Selection and expansion are kept as row-id sets, so they survive a rebuild
/// only if the ids come out the same.
/// </summary>
public class bbDataSource {
	public bbDataHeader Header { get; set; } = new bbDataHeader();
	public List<object> Data { get; private set; } = new(); // все данные (до всяких filters/sorts/groups) - исходный datasource

	// View Model данные для отображения в GUI (в итоге они будут связаны через DataContext)
	private string? selectedRowId;
	private HashSet<string> selectedRowIds = new HashSet<string>();
	private HashSet<string> expandedRowIds = new HashSet<string>();

	public bool IsSortingEnabled { get; set; } = true;

	// Адаптивный интервал батчинга - автоматически подстраивается под скорость Refresh()
	public int BatchRefreshInterval { get; private set; } = 100; // миллисекунды - текущий адаптивный интервал
	public int MinBatchRefreshInterval { get; set; } = 100; // минимум для очень быстрых устройств
	public int MaxBatchRefreshInterval { get; set; } = 5000; // максимум для очень медленных устройств
	public double AdaptiveIntervalMultiplier { get; set; } = 3.0; // батчинг = refreshTime * multiplier

	// Pending adds для batched refresh
	private List<object> pendingAdds = new();

	private readonly object batchLock = new();
	private readonly object flushLock = new(); // serializes flush + Refresh
	private Stopwatch refreshStopwatch = new();


	// почти все данные (сформированные из Data после filter, sort, group)
	public List<bbDataSourceRow> Tree { get; private set; } = new(); // decorated tree only root nodes
	public List<bbDataSourceRow> VisibleRows { get; private set; } = new(); // плоский список видимых строк (raw rows)

	// Локализация - tracking
	private int locVersion = 0;

	/// <summary>
	/// Проверяет версию локализации и вызывает OnLocChanged() если версия изменилась.
	/// Используется для синхронизации с языком.
	/// </summary>
	public void CheckLocVersion() {
		if (!bbApp.IsInitialized) return;
		int currentVersion = bbApp.Loc.Version;
		if (currentVersion != locVersion) {
			locVersion = currentVersion;
			OnLocChanged();
		}
	}

	/// <summary>
	/// Обновляет все локализованные данные. Переопределяется в наследниках.
	/// Вызывается автоматически при изменении языка в CheckLocVersion().
	/// </summary>
	protected virtual void OnLocChanged() {
		// Обновляем заголовки колонок
		Header.UpdateLocCaptions();
	}

	public void Load(IEnumerable<object> data) {
		Data.Clear();
		Data.AddRange(data);
		
		Refresh();
	}

	/// <summary>
	/// Минимальный набор raw rows с учетом filters
	/// </summary>
	public List<object> ApplyFilters(bbDataHeader header, List<object> data) {
		if (data == null || header == null) return new List<object>();

		// filtering
		var result = new List<object>();
		foreach (var row in data) {
			if (header.FilterRow(row)) {
				result.Add(row);
			}
		}

		return result;
	}

	/// <summary>
	/// Сортировка для raw rows в соответствии с header sorting (включая grouping через IsGroup)
	/// </summary>
	public List<object> ApplySorting(bbDataHeader header, List<object> data, bool groupsOnly = false) {
		// With groupsOnly set, only the group columns order the rows, so disabling sorting still
		// keeps the rows of each group together.
		if (data == null || header == null) return new List<object>();

		var sortHeader = header.GetSortHeader(groupsOnly);
		if (sortHeader.Count == 0) return new List<object>(data);

		// sorting
		var result = new List<object>(data);
		// List.Sort is not stable, so rows that tie on every sort column may swap places between
		// refreshes.
		result.Sort((a, b) => {
			foreach (var column in sortHeader) {
				var comp = column.Compare(a, b);
				if (comp != 0) {
					if (column.SortDirection == bbDataSortDirection.Descending)
						comp = -comp;
					return comp;
				}
			}
			return 0;
		});

		return result;
	}

	/// <summary>
	/// Строит дерево (с группами и данными)
	/// </summary>
	public List<bbDataSourceRow> MakeTree(bbDataHeader header, List<object> sortedData) {
		var result = new List<bbDataSourceRow>();
		if (header == null || sortedData == null || sortedData.Count == 0) return result;

		var groups = header.GetGroupHeader(); // Колонки для группировки (IsGroup, отсортированы по GroupOrder)
		var identityColumns = header.FindIdentities();

		if (groups.Count == 0) {
			// Нет групп - все данные на верхнем уровне
			foreach (var row in sortedData) {
				var dataRow = new bbDataSourceRow(
					"D-" + header.MakeIdentity(row, identityColumns),
					row
				);
				result.Add(dataRow);
			}
			return result;
		}

		// С группами - строим иерархию
		var groupNodesDic = new Dictionary<string, bbDataSourceRow>(); // для быстрого поиска групп по ключу
		
		foreach (var row in sortedData) {
			bbDataSourceRow? currentParent = null;
			
			// Обрабатываем каждый уровень группировки
			for (int level = 0; level < groups.Count; level++) {
				var groupColumn = groups[level];
				var groupValue = groupColumn.GetValue(row);
				
				// Ключ группы: все предыдущие группы + текущая (сериализуем все значения)
				var keyParts = new List<string>();
				// The key repeats every ancestor value, so equal values under different parents
				// form separate groups. For example "Country:DE|City:Berlin" is not
				// "Country:FR|City:Berlin".
				for (int i = 0; i <= level; i++) {
					var prevColumn = groups[i];
					var prevValue = prevColumn.GetValue(row);
					keyParts.Add($"{prevColumn.Name}:{prevValue}");
				}
				var groupKey = string.Join("|", keyParts);
				
				// Создаем группу если не существует
				if (!groupNodesDic.ContainsKey(groupKey)) {
					var groupNode = new bbDataSourceRow(
						"G-" + groupKey,
						row,
						groupColumn,
						level
					);
					
					// Добавляем в дерево
					if (level == 0) {
						result.Add(groupNode);
					} else {
						if (currentParent == null) 
							throw new InvalidOperationException($"Parent group not found for level {level}, key: {groupKey}");
						if (currentParent.Children == null)
							throw new InvalidOperationException ($"Parent group children not found for level {level}, key: {groupKey}");
						currentParent.Children.Add(groupNode);
					}
					
					groupNodesDic[groupKey] = groupNode;
				}
				
				currentParent = groupNodesDic[groupKey];
			}
			
			// Добавляем данные в последнюю группу
			var dataRow = new bbDataSourceRow(
				"D-" + header.MakeIdentity(row, identityColumns),
				row,
				null,
				groups.Count
				);
			
			if (currentParent != null) {
				if (currentParent.Children == null)
					throw new InvalidOperationException ("Parent group children not found !");

				currentParent.Children.Add(dataRow); // Данные в последней группе
			}
			else {
				result.Add(dataRow); // случай data without group
			}
		}

		return result;
	}

	/// <summary>
	/// Рекурсивно разворачивает дерево в плоский список с учетом раскрытых групп
	/// </summary>
	private void FlattenTreeRecursive(bbDataSourceRow row, List<bbDataSourceRow> result) {
		if (row == null) return;
		
		result.Add(row);
		
		// Добавляем детей только если группа раскрыта
		if (IsExpanded(row.Id) && row.Children != null) {
			foreach (var child in row.Children) {
				FlattenTreeRecursive(child, result);
			}
		}
	}

	/// <summary>
	/// Разворачивает дерево в плоский список с учетом раскрытых групп
	/// </summary>
	public List<bbDataSourceRow> FlattenTree(List<bbDataSourceRow> tree) {
		var result = new List<bbDataSourceRow>();
		if (tree == null) return result;
		
		foreach (var root in tree) {
			FlattenTreeRecursive(root, result);
		}
		
		return result;
	}

	private bbDataSourceRow? FindRowById(string rowId, List<bbDataSourceRow> rows) {
		if (rows == null || string.IsNullOrEmpty(rowId))
			return null;

		foreach (var row in rows) {
			if (row.Id == rowId)
				return row;
			if (row.Children != null) {
				var found = FindRowById(rowId, row.Children);
				if (found != null)
					return found;
			}
		}

		return null;
	}

	public bool IsFirstSelected(string rowId) {
		return selectedRowId == rowId;
	}

	public bool IsSelected(string rowId) {
		return selectedRowIds.Contains(rowId);
	}

	/// <summary>
	/// Sets the primary row and either adds to or replaces the multi-selection. A null rowId clears
	/// the primary row, and clears the whole set only when addToSelection is false.
	/// </summary>
	public void Select(string? rowId, bool addToSelection = true) {
		selectedRowId = rowId;
		if (!addToSelection) {
			selectedRowIds.Clear();
		}
		if (rowId != null) {
			selectedRowIds.Add(rowId);
		}
	}

	public void Deselect(string rowId) {
		if (rowId == null) return;
		
		selectedRowIds.Remove(rowId);
		if (selectedRowId == rowId) {
			selectedRowId = null;
		}
	}

	public void ClearSelection() {
		selectedRowId = null;
		selectedRowIds.Clear();
	}

	public bbDataSourceRow? SelectedRow => selectedRowId != null ? FindRowById(selectedRowId, Tree) : null;
	public object? SelectedData => SelectedRow?.Data;
	public T? GetSelectedData<T>() where T : class => SelectedRow?.Data as T;

	private void CollectSelectedRows(List<bbDataSourceRow> rows, List<bbDataSourceRow> result) {
		if (rows == null) return;

		foreach (var row in rows) {
			if (selectedRowIds.Contains(row.Id))
				result.Add(row);
			if (row.Children != null)
				CollectSelectedRows(row.Children, result);
		}
	}

	public int SelectedCount => selectedRowIds.Count;

	/// <summary>
	/// Возвращает выбранные строки дерева
	/// </summary>
	public List<bbDataSourceRow> GetSelectedRows() {
		var result = new List<bbDataSourceRow>();
		CollectSelectedRows(Tree, result);
		return result;
	}

	/// <summary>
	/// Возвращает выбранные данные как список объектов указанного типа
	/// Проходит по всем источникам данных и возвращает те, для которых IsSelected = true
	/// </summary>
	public List<T> GetSelectedRowsData<T>() where T : class {
		var result = new List<T>();
		
		if (Header == null || Data == null || selectedRowIds.Count == 0)
			return result;

		var identityColumns = Header.FindIdentities();
		
		foreach (var row in Data) {
			var rowId = "D-" + Header.MakeIdentity(row, identityColumns);
			if (selectedRowIds.Contains(rowId)) {
				if (row is T typedRow) {
					result.Add(typedRow);
				}
			}
		}

		return result;
	}

	// Expand/Collapse методы
	public bool IsExpanded(string rowId) {
		return expandedRowIds.Contains(rowId);
	}

	public void Expand(string rowId, bool refreshVisibleRows = true) {
		if (expandedRowIds.Add(rowId)) {
			if (refreshVisibleRows) {
				VisibleRows = FlattenTree(Tree);
			}
		}
	}

	public void Collapse(string rowId, bool refreshVisibleRows = true) {
		if (expandedRowIds.Remove(rowId)) {
			if (refreshVisibleRows) {
				VisibleRows = FlattenTree(Tree);
			}
		}
	}

	public void ToggleExpand(string rowId) {
		if (IsExpanded(rowId)) {
			Collapse(rowId, refreshVisibleRows: true);
		}
		else {
			Expand(rowId, refreshVisibleRows: true);
		}
	}

	/// <summary>
	/// Сворачивает все группы (очищает expandedRowIds)
	/// </summary>
	public void CollapseAll() {
		expandedRowIds.Clear();
		VisibleRows = FlattenTree(Tree);
	}

	/// <summary>
	/// Разворачивает все группы (рекурсивно добавляет все expandable row ids в expandedRowIds)
	/// </summary>
	public void ExpandAll() {
		var allGroupIds = new HashSet<string>();
		CollectGroupRowIds(Tree, allGroupIds);
		// Replaces the set rather than adding to it, so ids of rows that no longer exist are
		// dropped as well.
		expandedRowIds = allGroupIds;
		VisibleRows = FlattenTree(Tree);
	}

	/// <summary>
	/// Рекурсивно собирает ID всех групп в дереве
	/// </summary>
	private void CollectGroupRowIds(List<bbDataSourceRow> rows, HashSet<string> result) {
		if (rows == null) return;

		foreach (var row in rows) {
			if (row.IsGroup) {
				result.Add(row.Id);
				if (row.Children != null) {
					CollectGroupRowIds(row.Children, result);
				}
			}
		}
	}

	/// <summary>
	/// Рекурсивно собирает ID всех строк в дереве (и групп, и данных)
	/// </summary>
	private void CollectAllRowIds(List<bbDataSourceRow> rows, HashSet<string> result) {
		if (rows == null) return;

		foreach (var row in rows) {
			result.Add(row.Id);
			if (row.Children != null) {
				CollectAllRowIds(row.Children, result);
			}
		}
	}

	/// <summary>
	/// Очищает expandedRowIds от несуществующих уже ID строк
	/// </summary>
	private void CleanupExpandedIds() {
		var existingRowIds = new HashSet<string>();
		CollectAllRowIds(Tree, existingRowIds);
		
		expandedRowIds.IntersectWith(existingRowIds);
	}

	/// <summary>
	/// Очищает selectedRowIds и selectedRowId от несуществующих уже ID строк
	/// </summary>
	private void CleanupSelectedIds() {
		if (Header == null || Data == null) return;
		
		// Формируем список всех существующих raw row IDs
		var identityColumns = Header.FindIdentities();
		var existingRowIds = new HashSet<string>();
		
		foreach (var row in Data) {
			var rowId = "D-" + Header.MakeIdentity(row, identityColumns);
			existingRowIds.Add(rowId);
		}
		
		// Очищаем от несуществующих
		selectedRowIds.IntersectWith(existingRowIds);
		if (selectedRowId != null && !existingRowIds.Contains(selectedRowId)) {
			selectedRowId = null;
		}
	}

	public int MaxRowCount { get; set; } = 0; // maximum number of raw rows - 0 means disabled

	public void AddRowData(object obj, bool autoBatch = true) {
		AddRowData(new[] { obj }, autoBatch);
	}

	/// <summary>
	/// New rows go to the front, so the newest rows lead Data. With several pending batches, the
	/// latest batch is placed first.
	/// </summary>
	public void AddRowData(object[] objects, bool autoBatch = true) {
		if (objects == null || objects.Length == 0) return;

		lock (batchLock) {
			// Вставляем новые данные в начало списка
			pendingAdds.InsertRange(0, objects);
		}

		if (autoBatch) {
			ScheduleBatchFlush();
		}
		else {
			// Immediate refresh
			FlushPendingAdds();
		}
	}

	private bool batchFlushScheduled = false;

	/// <summary>
	/// Only one delayed flush is in flight at a time. Rows added meanwhile join the same batch, so
	/// the wait does not restart with each add.
	/// </summary>
	private void ScheduleBatchFlush() {
		lock (batchLock) {
			if (batchFlushScheduled) return;
			batchFlushScheduled = true;
		}

		// Используем Task.Delay вместо Timer держим батч пока не закончится задержка, новый flush не планируем!
		DelayedFlushAsync();
	}

	private async Task DelayedFlushAsync() {
		await Task.Delay(BatchRefreshInterval);

		lock (batchLock) {
			batchFlushScheduled = false;
		}
		// The flag is cleared before flushing, so rows added during Refresh schedule a fresh flush
		// instead of being stranded.
		FlushPendingAdds();
	}

	public void FlushPendingAdds() {
		lock (flushLock) {
			lock (batchLock) {
				if (pendingAdds.Count == 0) return;

				Data.InsertRange(0, pendingAdds);
				pendingAdds.Clear();

				// Trimming from the end drops the oldest rows, because new ones are inserted at the
				// front.
				if (MaxRowCount > 0 && Data.Count > MaxRowCount) {
					var rowsToRemove = Data.Count - MaxRowCount;
					Data.RemoveRange(Data.Count - rowsToRemove, rowsToRemove);
				}
			}

			// Измеряем время Refresh()
			refreshStopwatch.Restart();
			// Refresh runs outside batchLock, so adds from other threads are not blocked while it runs.
			Refresh();
			refreshStopwatch.Stop();

			// Адаптируем интервал батчинга на основе времени Refresh()
			AdaptBatchInterval(refreshStopwatch.ElapsedMilliseconds);
		}
	}

	/// <summary>
	/// Sets the interval to refresh time times the multiplier, clamped to Min..Max, and changes it
	/// only when the shift is over 20%. For example, with the interval at 100 ms, a 50 ms refresh
	/// gives a target of 150: the difference of 50 exceeds 20, so the interval becomes 150. A 40 ms
	/// refresh gives 120: the difference of 20 is not above 20, so it stays at 100.
	/// </summary>
	private void AdaptBatchInterval(long refreshTimeMs) {
		// Целевой интервал = время Refresh() * AdaptiveIntervalMultiplier
		// Это гарантирует, что Refresh() (который может блокировать UI) работает только 1/AdaptiveIntervalMultiplier часть времени
		int targetInterval = (int)(refreshTimeMs * AdaptiveIntervalMultiplier);
		
		// Ограничиваем Min и Max
		targetInterval = Math.Max(MinBatchRefreshInterval, targetInterval);
		targetInterval = Math.Min(MaxBatchRefreshInterval, targetInterval);

		// Плавно адаптируем к новому интервалу (не резкие скачки)
		if (Math.Abs(targetInterval - BatchRefreshInterval) > (BatchRefreshInterval * 0.2)) {
			BatchRefreshInterval = targetInterval;
		}
	}

	public event EventHandler? DataRefreshed;

	// Эти методы вызываются из Refresh()
	private void OnDataRefreshed() {
		DataRefreshed?.Invoke(this, EventArgs.Empty);
	}
	
	public void Refresh() {
		// Refresh order matters: Tree has to be rebuilt before the cleanup steps and FlattenTree,
		// because all three read Tree.
		if (Data == null || Header == null) {
			Tree.Clear();
			VisibleRows.Clear();
			return;
		}

		// применяем фильтры
		var filteredRows = ApplyFilters(Header, Data);

		// применяем сортировку
		var sortedRows = ApplySorting(Header, filteredRows, !IsSortingEnabled);

		// строим дерево
		Tree = MakeTree(Header, sortedRows);

		// Очищаем expandedRowIds от несуществующих уже групп
		CleanupExpandedIds();
		CleanupSelectedIds();

		// разворачиваем в плоский список
		VisibleRows = FlattenTree(Tree);

		// Триггерим событие обновления
		OnDataRefreshed();
	}
}
