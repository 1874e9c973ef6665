using 돎;

namespace 돛;

/// <summary>
/// 보상 기간 관리 객체
/// </summary>
internal class CompensationPeriodManager
{
	/// <summary>
	/// 보상 기간 목록
	/// </summary>
	public List<CompensationPeriod> clj = new();

	/// <summary>
	/// 공제 대상 구간
	/// </summary>
	public global::돎.SpanSet clk = new();

	/// <summary>
	/// 보상시간 공제
	/// </summary>
    public void 덷(CompensationPeriod n보상기간, Span r, List<Span> nd삭제예정)
    {
		//빈 구간이면 건너뛰기
		if (r.돖())
		{
			// Intervals ending after the period end, or starting before the period start, are
			// skipped whole rather than trimmed.
			return;
		}

		if (r.chn > n보상기간.clf)
		{
			return;
		}

		if (r.cho < n보상기간.clc)
		{
			return;
		}

		//보상 대상이 아니라면 건너뛰기
		//보상 대상 행위인지 비교
		if (n보상기간.cld != d.hb.돏())
		{
			if (n보상기간.cld != r.chp)
			{
				return;
			}
		}

		// Works on a copy clipped to [clc, clf], so r is only changed through the split below.
		var r복제 = r.덷();
		r복제.돎(n보상기간.clc, n보상기간.clf);

		//보상기간이 겹치지 않는 경우는 건너뛰기
		if (r복제.돖())
		{
			return;
		}

		//기간 시작일로부터 보상시간(분)을 채울 수 있는 공제 구간이 존재한다면
		if (r복제.돛() >= n보상기간.cle)
		{
			//보상시간만큼 분 잘라내고
			r복제.돇(n보상기간.cle);

			//보상기간 공제 구간에 넣기
			n보상기간.cli.Add(r복제);

			//나머지 비보상구간으로 등록
			Span rNew = null;
			// Whatever is left after taking out the copy comes back as rNew and is queued for
			// registration once the loop has finished.
			r.덷(r복제, out rNew);
			if (rNew != null)
			{
				nd삭제예정.Add(rNew);
			}
		}
		else
		{
			//보상시간보다 부족하면 옵션에 따라 최소 보상시간 이상일 때만 보상
			if (n보상기간.clg == true)
			{
				return;
			}			

			//적용 최소 보상시간(분)
			var 적용 = n보상기간.clh;

			//최소 보상시간 미만은 처리하지 않는다
			if (r복제.돛() < 적용)
			{
				return;
			}
			
			//보상기간 공제 구간에 넣기
			n보상기간.cli.Add(r복제);

			//나머지 비보상구간으로 등록
			Span rNew = null;
			r.덷(r복제, out rNew);
			if (rNew != null)
			{
				nd삭제예정.Add(rNew);
			}
		}
	}

	/// <summary>
	/// 보상시간 공제(1건)
	/// </summary>
	/// <param name="n보상기간"></param>
	public void 덷(CompensationPeriod n보상기간)
	{
		// New intervals are collected during the loop and added afterwards, so the collection
		// being iterated is not changed mid-loop.
		List<Span> nd삭제예정 = new List<Span>();
		foreach (var r in this.clk.덷())
		{
			this.덷(n보상기간, r, nd삭제예정);
			// Stops once the period's limit is met, so later intervals stay available for later
			// periods.
			if (n보상기간.돇())
			{
				break;
			}
		}
		foreach (var d in nd삭제예정)
		{
			this.clk.덷(d);
		}
		// Post-processing of the interval list after the additions; the call order stays as
		// written.
		this.clk.돇();
		this.clk.돛(true);
	}

	/// <summary>
	/// 보상시간 공제(전체)
	/// </summary>
	public void 덷()
	{
		//보상기간 순서대로 처리
		foreach (var t in this.clj)
		{			
			this.덷(t);
		}
	}

    /// <summary>
    /// 해당 기간에 포함된 보상시간 공제 삭제
    /// </summary>
    public void 덷(DateTime n서일, DateTime n종료일)
	{
		foreach (var t in this.clj)
		{
			for (int i = 0; i < t.cli.Count;)
			{
				var r = t.cli[i];
				//완전 일치시만 지우기
				if (r.chn >= n서일 && r.cho <= n종료일)
				{					
					t.cli.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
    }

    /// <summary>
    /// 해당 기간 삭제(보상시간공제는 삭제하지 않음)
    /// </summary>
    public void 돎(DateTime n서일, DateTime n종료일)
	{
		// The index only moves forward when nothing was removed, so no element is skipped.
		for (int i = 0; i < this.clk.덷().Count;)
		{
			var r = this.clk.덷()[i];
			//완전 일치시만 지우기
			if (r.chn >= n서일 && r.cho <= n종료일)
			{
				this.clk.덷().RemoveAt(i);
			}
			else
			{
                i++;
			}
		}
	}

	/// <summary>
	/// 초기화
	/// </summary>
	public void 돎()
	{
        this.clj.Clear();
        this.clk.덷().Clear();
	}

	/// <summary>
	/// 주어진 보상기간 얻기
	/// </summary>
	/// <param name="nStart"></param>
	/// <returns></returns>
	public CompensationPeriod 덷(DateTime nStart)
	{
        foreach (var b기간 in this.clj)
        {
            if (b기간.clc == nStart)
            {
                return b기간;
            }
        }
        return null;
	}
}
