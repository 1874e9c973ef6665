using lornerex.NorvaBex.Interface;
using 돖;
using 돎;

namespace 돛;

/// <summary>
/// Duty, Activity, Sleep
/// </summary>
internal abstract class NormGroup : IComparable
{
	/// <summary>
	/// 아이디
	/// </summary>
	public abstract string 덷();

	/// <summary>
	/// 아이디(쉬운 표기)
	/// </summary>
	public abstract string 돎();

	/// <summary>
	/// 유형
	/// </summary>
	public abstract string 돛();
	
	/// <summary>
	/// 하부 구분
	/// </summary>
	public abstract string 돇();

	/// <summary>
	/// 순서
	/// </summary>
	public abstract double 돖();

	/// <summary>
	/// 제외 여부
	/// </summary>
	/// <returns></returns>
	public abstract bool 뎜();

	/// <summary>
	/// 유형 얻기
	/// </summary>
	/// <returns></returns>
	public NormEntry 뎡() => global::돎.EvaluationTypeRegistry.돛(돛());

	/// <summary>
	/// 하부 유형 얻기
	/// </summary>
	/// <returns></returns>
	public NormEntry 뎙() => global::돎.EvaluationTypeRegistry.돛(돇());

	/// <summary>
	/// 비교
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	public int CompareTo(object obj)
	{
		var z = obj as NormGroup;
		if (돖() == z.돖())
		{
			return 돎().CompareTo(z.돎());
		}
		else
		{
			return 돖().CompareTo(z.돖());
		}
	}
}

/// <summary>
/// 유형, 하부 유형
/// </summary>
internal class NormEntry : IComparable
{
	/// <summary>
	/// 아이디
	/// </summary>
	private string id = d.hb.돏();

	public string 덷() => id;
	
	/// <summary>
	/// 작성일자
	/// </summary>
	private DateTime createdDate = DateTime.MinValue;

	public DateTime 돎() => createdDate;

	/// <summary>
	/// 이름
	/// </summary>
	private string name = d.hb.돏();

	/// <summary>
	/// 아이디(쉬운 표기)
	/// </summary>
	/// <returns></returns>
	public string 돛() => Norm.돎(this.덷());

	public string 돇() => name;
	public void 덷(string nStr) => name = nStr;

	/// <summary>
	/// 등록 여부
	/// </summary>
	private bool registered = false;

	public bool 돖() => registered;

	/// <summary>
	/// 연결된 객체
	/// </summary>
	private NormGroup owner = null;

	public NormGroup 뎜() => owner;

	/// <summary>
	/// 지정번호
	/// </summary>
	private string index = d.hb.돏();	

	public string 뎡() => index;

	/// <summary>
	/// 수동 처리 여부
	/// </summary>
	private readonly bool manual = false;

	public bool 뎙() => manual;

	/// <summary>
	/// 생성자
	/// </summary>
	/// <param name="n아이디"></param>
	/// <param name="n작성일자"></param>
	/// <param name="n이름"></param>
	/// <param name="n등록"></param>
	public NormEntry(string n아이디, DateTime n작성일자, string n이름, bool n등록, string nIndex, NormGroup n객체, bool n수동 = false)
	{
		id = n아이디;
		createdDate = n작성일자;
		name = n이름;
		registered = n등록;
		index = nIndex;
		owner = n객체;
		manual = n수동;
	}

	/// <summary>
	/// Display text is the id plus the creation date, formatted with the shared date format.
	/// </summary>
	public override string ToString() => 덷() + d.hb.뎡뎋() + this.createdDate.ToString(d.hb.돏뎺()) + d.hb.뎡돥();

	public string 덳() => this.name + d.hb.돈() + this.index;

	public int CompareTo(object obj)
	{
		var 대상 = obj as NormEntry;
		// Orders by name and index joined together; obj must be a NormEntry.
		return 덳().CompareTo(대상.덳());
	}
}

/// <summary>
/// DSA
/// </summary>
internal abstract class Norm : IComparable
{
	/// <summary>
	/// 아이디
	/// </summary>
	public abstract string 덷();

	/// <summary>
	/// 이름
	/// </summary>
	public abstract string 돇();

	/// <summary>
	/// 원격 아이디
	/// </summary>
	public abstract string 뎜();

	/// <summary>
	/// 유형
	/// </summary>
	/// <returns></returns>
	public abstract NormGroup 뎡();

	/// <summary>
	/// 표시
	/// </summary>
	/// <returns></returns>
	public override string ToString() => this.돇() + d.hb.뎚덶() + this.돖().ToString(d.hb.돏뎺()) + d.hb.뎡돥();

	/// <summary>
	/// 파생여부
	/// </summary>
	/// <returns></returns>
	public virtual bool 돎() => false;

	/// <summary>
	/// 수동 처리 여부
	/// </summary>
	/// <returns></returns>
	public virtual bool 돛() => false;

	/// <summary>
	/// 작성일자
	/// </summary>
	/// <returns></returns>
	public virtual DateTime 돖() => new DateTime(2000, 01, 01);

	/// <summary>
	/// 이름(쉬운 표기)
	/// </summary>
	public string 뎛() => 돎(this.돇());

	/// <summary>
	/// 교대근무여부
	/// </summary>
	/// <returns></returns>
	public virtual bool 뎙() => false;

	/// <summary>
	/// 하부 행위
	/// </summary>
	/// <returns></returns>
	public virtual List<DayUnitInfo> 덳() => new List<DayUnitInfo>();

	/// <summary>
	/// 지정된 문자열 비교
	/// </summary>
	/// <param name="n비교"></param>
	/// <returns></returns>
	public bool 덷(string n비교) => this.돇() == n비교 || n비교.StartsWith(this.돇() + d.hb.뎚덭());

	/// <summary>
	/// 지정된 문자열 비교
	/// </summary>
	/// <param name="n원본"></param>
	/// <param name="n비교"></param>
	/// <returns></returns>
	public static bool 덷(string n원본, string n비교) => n원본 == n비교 || n원본.StartsWith(n비교 + d.hb.뎚덭()) || n비교.StartsWith(n원본 + d.hb.뎚덭());

	/// <summary>
	/// 쉬운 표기
	/// 왼쪽 문자열(문자열 포함시)
	/// </summary>
	/// <param name="n원본"></param>
	/// <returns></returns>
	public static string 돎(string n원본)
	{
		// Returns the text before the first '.', or the whole string if there is none; e.g.
		// "A.B.C" becomes "A".
		int nPos = n원본.IndexOf('.');
		if (nPos == -1)
		{
			return n원본;
		}
		else
		{
			return n원본[..nPos];
		}
	}

	/// <summary>
	/// 쉬운 표기
	/// 오른쪽 문자열(문자열 포함시)
	/// </summary>
	/// <param name="n원본"></param>
	/// <returns></returns>
	public static string 돛(string n원본)
	{
		// Returns the text after the first '.', e.g. "A.B.C" becomes "B.C"; with no dot, the
		// default string.
		int nPos = n원본.IndexOf('.');
		if (nPos == -1)
		{
			return d.hb.돏();
		}
		else
		{
            return n원본.Substring(nPos + 1, n원본.Length - nPos - 1);
		}
	}

    /// <summary>
    /// 비교
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public int CompareTo(object obj)
    {
		var z = obj as Norm;
        // Compares by type first, then by name within the same type.
        if (this.뎡() == z.뎡())
        {
	        return 돇().CompareTo(z.돇());	
        }
        else
        {
            return this.뎡().CompareTo(z.뎡());	
        }
    }

    /// <summary>
    /// 포함 여부 주어진 시점
    /// </summary>
    /// <param name="n해당체계"></param>
    /// <param name="n해당GTA"></param>
    /// <param name="ndt"></param>
    /// <returns></returns>
    public bool 덷(global::돎.DriverEvaluation n해당체계, string n해당GTA, DateTime ndt)
    {
		return n해당체계.bzx.덷(this.뎡().덷(), n해당GTA, ndt);
    }

	/// <summary>
	/// 주어진 기간동안 총 보름다 시간
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n해당 GTA"></param>
	/// <param name="n시작"></param>
	/// <param name="n종료"></param>
	/// <returns></returns>
	public double 덷(global::돎.DriverEvaluation n해당체계, string n해당GTA, DateTime n시작, DateTime n종료)
	{
		return n해당체계.bzx.덷(this.뎡().덷(), n해당GTA, n시작, n종료);
	}

	/// <summary>
	/// 주어진 기간의 연계 내역중 해당 이름이 아닌 다른 이름이 포함된 경우만 false, 아니면 true
	/// </summary>		
	/// <param name="n해당 체계"></param>
	/// <param name="n해당 리스트"></param>
	/// <param name="n시작"></param>
	/// <param name="n종료"></param>
	/// <returns></returns>
	public bool 돎(global::돎.DriverEvaluation n해당체계, string n해당리스트, DateTime n시작, DateTime n종료)
	{
		// Returns false as soon as any linked record belongs to a different list; an empty result
		// returns true.
		foreach (var r in n해당체계.bzx.덷(n해당체계, this.뎡().덷(), n시작, n종료))
		{
			if (r.돖().덷() != n해당리스트)
			{
				return false;
			}
		}
		return true;
	}

    /// <summary>
    /// 포함 여부 주어진 일자
    /// </summary>
    /// <param name="n해당 체계"></param>
    /// <param name="n일자"></param>
    /// <returns></returns>
    public bool 덷(global::돎.DriverEvaluation n해당체계, DateTime n일자)
    {
		return n해당체계.bzx.돎(this.뎡().덷(), this.뎛(), n일자);
    }

	/// <summary>
	/// 주어진 기간동안 총 보름다 시간
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n시작"></param>
	/// <param name="n종료"></param>
	/// <returns></returns>
	public double 덷(global::돎.DriverEvaluation n해당체계, DateTime n시작, DateTime n종료)
	{
		return n해당체계.bzx.돎(this.뎡().덷(), this.뎛(), n시작, n종료);
	}

	/// <summary>
	/// 주어진 GTA List로부터 LIST 만들기
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="nd gta list"></param>
	protected virtual em 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, AssignmentPeriod nd유형)
	{
		return em.돎;
	}

	protected virtual void 돎(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, AssignmentPeriod nd유형)
	{
		//이 관리구분과 같은 유형은 건너뛰기
		if (this.뎛() == nd유형.돖().돛())
		{
			return;
		}

		//반보상인 시간의 경우 Highlight
		if (this.덷(n해당체계, n필터, nd유형) == em.돎)
		{
			n필터.돎().덷(d.hb.돫(), d.hb.돗(), nd유형.돎(), nd유형.돛());
		}
		else
		{
			n필터.돎().덷(d.hb.돐(), nd유형.돎(), nd유형.돛());
		}
	}

	/// <summary>
	/// 주어진 포함 정보 리스트
	/// </summary>
	/// <param name="nd        "></param>
	/// <param name="n필터"></param>
	protected virtual void 돖(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
		//해당 필터 유형을 포함한 리스트를 순회
		foreach (var nGTA in n해당체계.bzx.덷(n해당체계, this.뎡().덷(), false))
		{
			// Records with no kind are always added as plain d.hb.돐() items.
			if (nGTA.돖() == null)
			{
				n필터.돎().덷(d.hb.돐(), nGTA.돎(), nGTA.돛());
			}
			else
			{
				this.돎(n해당체계, n필터, nGTA);
			}
		}
	}

	/// <summary>
	/// GTA 리스트 포함정보 만들기
	/// </summary>
	/// <param name="nd        "></param>
	/// <param name="n필터"></param>
	protected virtual void 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
		foreach (var t in n해당체계.caa)
		{			
			n필터.돎().덷(t.덷(n필터.돎()));
		}
	}

	/// <summary>
	/// GTA 리스트 포함정보 만들기
	/// </summary>
	/// <param name="nd        "></param>
	/// <param name="n필터"></param>
	protected virtual void 뎜(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
		// The base items are built first, the linked records are merged in, and the list is
		// finalised with 덷(true).
		this.덷(n해당체계, n필터);
		this.돖(n해당체계, n필터);
		n필터.돎().덷(true);
	}

	/// <summary>
	/// 정산 초기화한 기간
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="n체재 시작"></param>
	/// <param name="n체재 종료"></param>
	protected virtual void 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, DateTime n서일, DateTime n종료일)
	{
	}

	/// <summary>
	/// BN을 제외시키고 순수 근무 시간 계산할 것들
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="n체재 시작"></param>
	/// <param name="n체재 종료"></param>
	protected virtual void 돎(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, DateTime n서일, DateTime n종료일)
	{
	}

	/// <summary>
	/// 보상 초기화한 기간
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	protected virtual void 뎡(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
		// Type 돛 releases always reset settlement; type 돎 releases apply only when 뎜() is false.
		foreach (var o해제 in n해당체계.뎡())
		{
			if (o해제.돛() == global::돛.ReportedPeriod.eh.돛)
			{
				this.덷(n해당체계, n필터, o해제.덷(), o해제.돎());
			}
			if (o해제.돛() == global::돛.ReportedPeriod.eh.돎)
			{
				if (!o해제.뎜())
				{
					this.돎(n해당체계, n필터, o해제.덷(), o해제.돎());
				}
			}
		}
		n필터.돎().덷(true);
	}

	/// <summary>
	/// 지정 일자에 해당하는 행위 얻기
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="n기준"></param>
	/// <returns></returns>
	public virtual ActivityEntry 돎(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, DateTime n기준)
	{	
		//지정 일자의 이전 시점
		var gta = n필터.돎().돎(n기준, true);

		//BSN, BN 영역은 제외
		while ((gta != null) && ((((ChangePoint)gta).돎() == d.hb.돐()) || ((ChangePoint)gta).돎() == d.hb.뎚뎴() || gta.돎()))
		{
			gta = n필터.돎().돛(gta);
		}
		return gta;
	}

	/// <summary>
	/// 지정 항목 이후 기간에 겹침 여부
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="n아이템"></param>
	/// <param name="n서일"></param>
	/// <param name="n종료일"></param>
	/// <returns></returns>
	public virtual bool 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, ActivityEntry n아이템, double n서일, double n종료일)
	{
		//지정 아이템의 인덱스 얻기
		var nStart = n필터.돎().IndexOf((ChangePoint)n아이템);
		// Returns false when the item is not in the list.
		if (nStart == -1)
		{
			return false;
		}

		//아이템 시작 기준 검색 시점
		var nStartDate = ((ChangePoint)n아이템).덷().AddMinutes(n서일);

		var t = DateTime.MinValue;

		for (int i = nStart; i < n필터.돎().Count; i++)
		{
			var nTemp = (ChangePoint)n필터.돎().돎(i);

			//로그온이거나 검색 시점 이후라면 여기서 시작
			if (nTemp.돎() == d.hb.돫() || nTemp.돛() > nStartDate)
			{
				t = nTemp.덷();
				break;
			}

			//구간과 겹치는 시점이 있다면 여기서 시작
			var t1 = 돎(n해당체계, nTemp.덷(), nTemp.돛());
			if (t1 != DateTime.MaxValue)
			{
				t = t1;
				break;
			}
		}

		if (t == DateTime.MinValue)
		{
			return false;
		}
		
		//누적 범위는 분으로 구한다
		var tEnd = t.AddMinutes(n종료일);
		
		foreach (var r in n해당체계.돖().덷())
		{
			if (r.chn <= tEnd && r.cho > t)
			{
				return true;
			}			
		}
		return false;
	}

	/// <summary>
	/// 주어진 구간과 겹치는 가장 이른 시점
	/// </summary>
	/// <param name="n해당체계"></param>
	/// <param name="n서"></param>
	/// <param name="n종"></param>
	/// <returns></returns>
	private static DateTime 돎(global::돎.DriverEvaluation n해당체계, DateTime n서, DateTime n종)
	{
		// Returns MaxValue when nothing overlaps; otherwise the later of the interval start and
		// n서.
		var nRet = DateTime.MaxValue;
		foreach (var r in n해당체계.돖().덷())
		{
			if (r.chn < n종 && r.cho > n서)
			{
				var t = r.chn > n서 ? r.chn : n서;
				if (t < nRet)
				{
					nRet = t;
				}
			}
		}

		return nRet;
	}

	/// <summary>
	/// 기간 중 행위 list가 나타난 시간 계산
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="nDura"></param>
	/// <returns></returns>
	protected List<Span> 돖(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, EvaluationDay nDura)
	{
		var nRet = new List<Span>();

		//nStart : 기간의 실제 시작 시점
		var nStart = nDura.덷();

		//시작 1시간 경과 후부터 계산
		var nTemp = nStart.AddHours(1);

		//끝시간
		var nEnd = nDura.돤();

		//1시간 이후가 끝시간보다 크면 빈 목록
		if (nTemp >= nEnd)
		{
			return nRet;
		}

		//기간 내 정보 순서대로 쌓기
		var nEle = new List<Span>();
		foreach (var r in n해당체계.돖().덷())
		{
			//해당 기간 + nTemp와 겹치는 것들만 list 생성
			if (r.chn < nEnd && r.cho > nTemp)
			{
				nEle.Add(r);
			}
		}
		
		//가장 빠른 시간부터 정렬
		nEle.Sort((a, b) => a.chn.CompareTo(b.chn));

		//end 가장 빠른 시점
		var end = nTemp;

		//계산은 기간 내에서만 하도록 제한
		foreach (var newz in nEle)
		{
			// A gap between the covered end and the next start becomes a candidate interval; the
			// end only ever moves forward, so nested intervals are handled.
			if (newz.chn > end)
			{
				덷(n필터, nRet, end, newz.chn);
			}

			if (newz.cho > end)
			{
				end = newz.cho;
			}
		}
		if (end < nEnd)
		{	
			덷(n필터, nRet, end, nEnd);	
		}		
		return nRet;
	}

	/// <summary>
	/// 주어진 구간에 로그온 있는지 판단
	/// </summary>
	/// <param name="n필터"></param>
	/// <param name="n리스트"></param>
	/// <param name="n시작"></param>
	/// <param name="n종료"></param>
	private static void 덷(EvaluationData n필터, List<Span> n리스트, DateTime n시작, DateTime n종료)
	{
		var r = n필터.돎().덷(n시작, true);

		//얻어낸 목록이 없다면
		if ((r == null) && (n필터.돎().Count > 0))
		{
			//처음부터
			r = n필터.돎().돎(0);
		}

		//종료 시점 전까지 순회
		while (r != null && ((ChangePoint)r).덷() < n종료)
		{
			// The gap is recorded once, and only if a log-on ends after the gap start and begins
			// before the gap end.
			if (((ChangePoint)r).돎() == d.hb.돫() && ((ChangePoint)r).돛() > n시작)
			{
				n리스트.Add(new Span(n시작, n종료));
				return;
			}

			//다음 GTA 이동
			r = r.뎜();
		}
	}
	
	/// <summary>
	/// 특정 필터로부터 필터링된 리스트 만들기
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	public virtual EvaluationDay 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, DateTime n기준)
	{
		return null;
	}

	/// <summary>
	/// 적용
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="nDura"></param>
	public virtual void 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, EvaluationDay nDura)
	{
	}

	/// <summary>
	/// LIST 생성
	/// </summary>
    /// <param name="nArg"></param>
    /// <param name="nFilter"></param>
	public virtual void 돎(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
		var nStart = ((ChangePointList)n필터.돎()).덷();

        //설정 아이템 생성
        n필터.덳().Clear();
        // Stops at either sentinel date, or when the derived item returns null; each item's cjb()
        // gives the next start.
        while (nStart != DateTime.MinValue && nStart != DateTime.MaxValue)
        {
            var r구간 = this.덷(n해당체계, n필터, nStart);
            if (r구간 == null)
            {
                break;
            }
            n필터.덳().Add(r구간);
            nStart = r구간.cjb();
        }

        //삭제 구간 정보 추가
        foreach (var r in n필터.덳())
        {
            this.덷(n해당체계, n필터, r);
        }
	}	

	/// <summary>
	/// 지정 일자의 타임존 얻기
	/// </summary>
	/// <param name="n해당체계"></param>
	/// <param name="n일자"></param>
	/// <returns></returns>
	public TimeZoneInfo 돎(global::돎.DriverEvaluation n해당체계, DateTime n일자)
	{
		return n해당체계.bzx.덷(this.뎡().덷(), n일자);
	}

	/// <summary>
	/// 근무 구간 후처리
	/// </summary>
	/// <param name="n해당체계"></param>
	/// <param name="n필터"></param>
	public virtual void 돛(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
	}

	/// <summary>
	/// 비고 생성
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="nDura"></param>
	public virtual void 돎(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, EvaluationDay nDura)
	{
	}

	/// <summary>
	/// 체재 시간이 있는 항목 추가
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="n항목"></param>
	public void 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, Finding n항목)
	{
		// Entries with zero time in this category are not added.
		if (this.덷(n해당체계, n항목.뎳(), n항목.덹()) == 0)
		{
			return;
		}
		n필터.뎚().Add(n항목);
	}

	/// <summary>
	/// GTA 리스트 메모리 만들기
	/// </summary>
	/// <param name="nArg    "></param>
	/// <param name="nFilter"></param>
	/// <param name="n현재"></param>
	public virtual void 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, Span n현재)
	{
	}

	/// <summary>
	/// 경보 행위 체크
	/// </summary>
	/// <param name="nArg    "></param>
	/// <param name="nFilter"></param>
	/// <param name="n대상"></param>
	public virtual void 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, EvaluationDay[] n대상, Span ngtacurrent, Span ngtanext)
	{
	}

	/// <summary>
	/// 기간 준비
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="nd산출"></param>
	public virtual void 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, EvaluationWeek n주간)
	{
	}

	/// <summary>
	/// 기간 검사
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="nd산출"></param>
	public virtual void 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, CompensationPeriod nd보상기간)
	{
	}

	/// <summary>
	/// 구간별 점검 실행
	/// </summary>
	/// <param name="n해당체계"></param>
	/// <param name="n필터"></param>
	public virtual void 돇(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
		if (n필터.덳().Count > 0)
		{
			// Clears a one-year window from the first section's start.
			var t시작 = n필터.덳()[0].덷();
			n필터.돛().돎(t시작, t시작.AddYears(1));
		}

		for (int i = 0; i < n필터.덳().Count; i++)
		{
			this.돎(n해당체계, n필터, n필터.덳()[i]);
		}

		//연속된 근무 사이 구간 점검
		for (int i = 0; i < n필터.돏().덷().Count - 1; i++)
		{
			Span r이전 = n필터.돏().덷()[i];
			Span r다음 = n필터.돏().덷()[i + 1];
			var n대상 = n필터.덳().덷(r이전.cho, r다음.chn);
			this.덷(n해당체계, n필터, n대상, r이전, r다음);
		}

		foreach (Span r in n필터.돏().덷())
		{
			this.덷(n해당체계, n필터, r);
		}

		foreach (var n주간 in n필터.뎛())
		{
			this.덷(n해당체계, n필터, n주간);
		}

		foreach (var n보상기간 in n필터.돀().clj)
		{
			this.덷(n해당체계, n필터, n보상기간);
		}
	}

	/// <summary>
	/// 휴가(연수, 총기분실...) 항목 점검
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="n대상"></param>
	public virtual void 돛(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, EvaluationDay n대상)
	{
    }

	/// <summary>
	/// 휴가(연수, 총기분실...) 항목 점검 후 별표 삽입
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="n대상"></param>
	public virtual void 돇(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, EvaluationDay n대상)
	{
    }

	/// <summary>
	/// 휴가(연수, 총기분실...) 항목 점검 후 별표 삽입(행위)
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="n대상"></param>
	public virtual void 덷(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, EvaluationRest n대상)
	{
    }

	/// <summary>
	/// 휴가(연수, 총기분실...) 항목 점검 후 별표 삽입(행위)
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	/// <param name="n대상"></param>
	public virtual void 돎(global::돎.DriverEvaluation n해당체계, EvaluationData n필터, EvaluationRest n대상)
	{
    }

	/// <summary>
	/// GTA 내역을 실행 비교
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	public virtual void 돏(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
		//다중 유형 등록/삭제 처리
		//순서가 바뀌지 않아야 한다
		foreach (var t in n필터.덳())
		{
			if (!t.뎺())
			{
				this.돛(n해당체계, n필터, t);
				this.돇(n해당체계, n필터, t);
			}
		}

		//궤적 반영
		foreach (EvaluationRest s in n필터.돏().덷())
		{
			this.돎(n해당체계, n필터, s);
			this.덷(n해당체계, n필터, s);
		}
	}

	/// <summary>
	/// 필터링 전체 구조
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <returns></returns>
	public virtual EvaluationData 덷(global::돎.DriverEvaluation n해당체계)
	{
		var nFilter = new EvaluationData(this);

        // 기초 목록
        뎜(n해당체계, nFilter);

		뎡(n해당체계, nFilter);

		//목록별 시간 계산
		this.돎(n해당체계, nFilter);

		//구조체 생성
		this.덳(n해당체계, nFilter);

		//출타 기간 만들기
		this.뎛(n해당체계, nFilter);

		//내역 설정
		돏(n해당체계, nFilter);

		// The compensation deduction runs after the schedule and the off-duty periods are built,
		// and before the checks in 돇.
		nFilter.돀().덷();
		this.돇(n해당체계, nFilter);
		return nFilter;
	}

	#region 전환 체계 Create..

	protected virtual bool 덷(DateTime n기준, out DateTime n서일, out DateTime n종료일)
	{
		n서일 = DateTime.MinValue;
		n종료일 = DateTime.MinValue;
		return false;
    }

	/// <summary>
	/// 근무시가 표시될 일자 리스트 생성
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	private void 덳(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{   
		this.뎙(n해당체계, n필터);
		n필터.돏().뎜();
		n필터.돀().돎();
        this.돛(n해당체계, n필터);
	}

	/// <summary>
	/// 편성을 표시할 일자 리스트 생성
	/// 각 일자별로 근무일, 중간, 끝 정보 관리
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	private void 뎙(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
		n필터.뎛().Clear();

		//목록 없으면 패스
		if (n필터.돎().Count == 0)
		{
			return;
		}

		//기간 시작일 14일 이전부터
		var 시작 = EvaluationTime.뎜(((ChangePointList)n필터.돎()).덷().AddDays(-14));

		//기간 종료일 14일 이후까지
		var 종료 = EvaluationTime.뎜(((ChangePointList)n필터.돎()).돎().AddDays(14));

		//근무 설정일 범위 설정하기
		while (시작 < 종료)
		{
			var ngtazone = new EvaluationWeek(시작);
			n필터.뎛().Add(ngtazone);

			시작 = 시작.AddDays(7);
		}

		//주기별로 종료일 결정하기
		EvaluationWeek ngtaold = null;
		foreach (var ngtazone in n필터.뎛())
		{
			var tz = n해당체계.bzx.덷(this.뎡().덷(), ngtazone.덷());

			// Each zone's boundary is its start plus 2 days, converted through the time zone in
			// force at that date.
			var dt = EvaluationTime.돎(ngtazone.덷().AddDays(2), tz);

			//기간 설정하기
			ngtazone.덷(dt);
			if (ngtaold != null)
			{
				// Each zone ends where the next one starts; the last zone keeps whatever end it
				// had.
				ngtaold.돎(ngtazone.덷());
			}
			ngtaold = ngtazone;
		}

		//삭제 항목
		while ((n필터.뎛().Count > 0) && (n필터.뎛()[0].돎() < ((ChangePointList)n필터.돎()).덷()))
		{
			n필터.뎛().RemoveAt(0);
		}

		//삭제 항목
		while ((n필터.뎛().Count > 0) && (n필터.뎛()[n필터.뎛().Count - 1].덷() > ((ChangePointList)n필터.돎()).돎()))
		{
			n필터.뎛().RemoveAt(n필터.뎛().Count - 1);
		}
	}

	#endregion

	#region 기간 제외 된 자유시간 보상 만들기

	/// <summary>
	/// 출타 기간 정보 생성
	/// </summary>
	/// <param name="n해당 체계"></param>
	/// <param name="n필터"></param>
	private void 뎛(global::돎.DriverEvaluation n해당체계, EvaluationData n필터)
	{
		if (n필터.돎().Count == 0)
		{
			return;
		}

		n필터.돇().뎜();
		// Every day from 7 days before to 7 days after the list range is checked for an off-duty
		// window.
		var tStart = ((ChangePointList)n필터.돎()).덷().AddDays(-7);
		var tEnd = ((ChangePointList)n필터.돎()).돎().AddDays(7);

		while (tStart < tEnd)
		{
			var tz = n해당체계.bzx.덷(this.뎡().덷(), EvaluationTime.돖(tStart));
			var t기준 = EvaluationTime.덷(tStart, tz);
			var 출타여부 = this.덷(t기준, out var tOffSTrt, out var tOffEnd);
			if (출타여부)
			{
				//UTC로 변환하여 저장
				var dt새서일 = TimeZoneInfo.ConvertTimeToUtc(tOffSTrt, tz);
				var dt새종료일 = TimeZoneInfo.ConvertTimeToUtc(tOffEnd, tz);

				n필터.돇().덷(new Span(dt새서일, dt새종료일));
			}

			//하루 추가
			tStart = tStart.AddDays(1);
		}
	}

	#endregion

	public enum em
	{
		덷,
		돎,
	}
}
