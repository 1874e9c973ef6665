using 돖;
using lornerex.NorvaBex.Interface;

namespace 돛;

/// <summary>
/// GTA list
/// </summary>
internal class GtaList : List<Finding>
{
    /// <summary>
    /// Keeps entries whose 덹() value falls after n서일 and at or before n종료일, so an entry landing
    /// exactly on the start is left out and one exactly on the end is kept.
    /// </summary>
    public GtaList 덷(DateTime n서일, DateTime n종료일)
    {
        var gta = new GtaList();
        foreach (var t in this)
        {
            // Half-open range (n서일, n종료일]; this matches 돎(DateTime, DateTime, Type) but not
            // 덷(DateTime, DateTime, Type), which also excludes the end.
            if (t.덹() > n서일 && t.덹() <= n종료일)
            {
				gta.Add(t);
            }
        }
		return gta;
    }

    /// <summary>
    /// 지정된 기간, 행위(휴가/연수/...), 반영구분별 GTA 리스트 생성
    /// </summary>
    /// <param name="n서일"></param>
    /// <param name="n종료일"></param>
    /// <param name="n행위"></param>
    /// <param name="n반영만"></param>
    /// <returns></returns>
    public GtaList 덷(DateTime n서일, DateTime n종료일, Finding.ej n행위, bool n반영만)
	{
        var gta = new GtaList();
        foreach (var t in this)
		{
            if (t.덹() > n서일 && t.덹() <= n종료일)
            {
                // Must match the action exactly; when n반영만 is true, 돝() must also be true for the
                // entry to be kept.
                if (t.덷() == n행위)
                {
                    if (n반영만)
                    {
                        if (t.돝())
                        {
							gta.Add(t);
                        }
                    }                        
                    else
                    {
	                    gta.Add(t);
                    }
                }
            }
        }
        return gta;
    }

	/// <summary>
	/// 지정된 일자 범위 및 클래스로 걸러낸 내역
	/// </summary>
	/// <param name="n서일"></param>
	/// <param name="n종료일"></param>
	/// <param name="n타입"></param>
	/// <returns></returns>
	public GtaList 덷(DateTime n서일, DateTime n종료일, Type n타입)
	{
		var gta = new GtaList();
		foreach (var t in this)
		{
			// Unlike 돎 with the same parameters, the end is strict here, so an entry at exactly
			// n종료일 is dropped.
			if (t.덹() > n서일 && t.덹() < n종료일)
			{
				// Exact runtime type match: subclasses of n타입 are not included.
				if (t.GetType() == n타입)
				{
                    gta.Add(t);
				}
			}
		}
        return gta;
	}

	/// <summary>
	/// 지정된 일자 범위 및 클래스로 걸러낸 내역
	/// </summary>
	/// <param name="n서일"></param>
	/// <param name="n종료일"></param>
	/// <param name="n타입"></param>
	/// <returns></returns>
	public GtaList 돎(DateTime n서일, DateTime n종료일, Type n타입)
	{
		var gta = new GtaList();
		foreach (var t in this)
		{
			if (t.덹() > n서일 && t.덹() <= n종료일)
			{
				if (t.GetType() == n타입)
				{
                    gta.Add(t);
				}
			}
		}
        return gta;
	}

    /// <summary>
    /// 지정된 기간, 반영구분에 따른 보상종류별 GTA 리스트 생성
    /// </summary>
    /// <param name="n서일"></param>
    /// <param name="n종료일"></param>
    /// <param name="n보상종류"></param>
    /// <param name="n반영만"></param>
    /// <returns></returns>
    public GtaList 덷(DateTime n서일, DateTime n종료일, Finding.el n보상종류, bool n반영만)
    {
        var gta = new GtaList();
        foreach (var t in this)
        {
            if (t.덹() > n서일 && t.덹() <= n종료일)
            {
                if (t.돎() == n보상종류)
                {
                    if (n반영만)
                    {
                        if (t.돝())
                        {
							gta.Add(t);
                        }
                    }
                    else
                    {
	                    gta.Add(t);
                    }
                }
            }
        }
        return gta;        
    }

    /// <summary>
    /// 타입 리스트 데이터별로 필터링하여 반환
    /// </summary>
    /// <param name="nTypes"></param>
    /// <returns></returns>
    public GtaList 덷(Type[] nTypes)
    {
        var gtas = new GtaList();
        foreach (var gta in this)
        {
            // If nTypes holds the same type twice, a matching entry is added twice; an empty array
            // yields an empty list.
            foreach (var type in nTypes)
            {
	            if (gta.GetType() == type)
	            {
                    gtas.Add(gta);
	            }
            }
        }
        return gtas;
    }

    /// <summary>
    /// 지정된 기간 수면연습 GTA 리스트 생성
    /// </summary>
    /// <param name="n서일"></param>
    /// <param name="n종료일"></param>
    /// <returns></returns>
    public GtaList 돎(DateTime n서일, DateTime n종료일)
    {
        var gta = new GtaList();
        foreach (var o in this)
        {
            // Only entries where 뎧() is true are considered, within the range (n서일, n종료일].
            if (o.뎧())
            {
                if (o.덹() <= n종료일)
                {
                    if (o.덹() > n서일)
                    {
	                    gta.Add(o);
                    }
                }
            }
        }
        return gta;
    }

	/// <summary>
	/// 첫번째 수면연습 GTA 얻기
	/// </summary>
	/// <returns></returns>
	public Finding 덷()
	{
        // Returns the first entry in list order where 뎧() is true, or null if none exists.
        foreach (var o in this)
        {
            if (o.뎧())
            {
	            return o;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks up an entry by type string and both exact timestamps; returns the first match in list
    /// order, or null.
    /// </summary>
    public Finding 덷(string n유형, DateTime n로그인, DateTime n로그오프)
    {
        foreach (var o in this)
        {
            if (o.돢() == n유형)
            {
                if (o.뎳() == n로그인)
                {
                    if (o.덹() == n로그오프)
                    {
                        return o;
                    }
                }
            }            
        }
        return null;
    }

    /// <summary>
    /// 지정된 유형의 GTA 포함여부
    /// </summary>
    /// <param name="n유형"></param>
    /// <returns></returns>
    public bool 덷(string n유형)
    {
        foreach (var o in this)
        {
            if (o.돢() == n유형)
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// 지정된 유형들의 GTA 포함여부
	/// </summary>
	/// <param name="n유형들"></param>
	/// <returns></returns>
	public bool 덷(string[] n유형들)
	{
		// True as soon as any of the given types is present; an empty array returns false.
		foreach (string t in n유형들)
		{
			if (덷(t))
			{
				return true;
			}
		}
        return false;
	}

    /// <summary>
    /// 대표 GTA 리스트 생성
    /// </summary>
    public GtaList 돛()
    {
        var gtas = new GtaList();
        foreach (var o in this)
        {
            if (o.뎽() != null)
            {
                // A 뎽() with more than one member in ckx stands in for its group, added only once
                // and only when its 돬() is true; the IndexOf check prevents repeats.
                if (o.뎽().ckx.Count > 1)
                {
                    if (o.뎽().돬())
                    {
                        if (gtas.IndexOf(o.뎽()) == -1)
                        {
	                        gtas.Add(o.뎽());
                        }
                    }
                }
                else if (o.덷() == Finding.ej.덷)
                {
	                gtas.Add(o);	
                }
            }
            else
            {
	            gtas.Add(o);
            }
            
        }
        return gtas;
    }

    /// <summary>
    /// 가장 최근 GTA 한건 삭제
    /// </summary>
    public void 돇()
    {
        // Removes the last item by position, so "most recent" assumes entries were added in time
        // order; an empty list is left as it is.
        if (Count > 0)
        {
	        RemoveAt(Count - 1);
        }
    }
    
    /// <summary>
    /// 수면연습 GTA 갯수
    /// </summary>
    /// <returns></returns>
    public int 돎()
    {
        int nCnt = 0;
        foreach (var o in this)
        {
            if (o.뎧())
            {
	            nCnt++;	
            }
        }
        return nCnt;
    }

    /// <summary>
    /// 지정된 유형의 GTA 추가
    /// </summary>
    /// <param name="n유형"></param>
    /// <param name="n로그온"></param>
    /// <param name="n로그인"></param>
    /// <param name="n로그오프"></param>
    /// <param name="n비고"></param>
    public void 덷(string n유형, long n로그온, DateTime n로그인, DateTime n로그오프, string n비고)
	{
        // The entry object comes from the factory for the type string, so its concrete class
        // depends on n유형.
        var gta = global::돎.EvaluationTypeRegistry.뎜(n유형);
        gta.덷(n로그온);
        gta.덷(n로그인);
        gta.돎(n로그오프);
        gta.돎(n비고);
        Add(gta);
    }
}
