// Text table of the time and check-in views: each accessor returns its own name (the texts are not in
// the dump), but for the three activity names the day reads.
internal static class UtlDB
{
    public static string mc_clockutil_days => nameof(mc_clockutil_days);
    public static string mc_clockutil_hours => nameof(mc_clockutil_hours);
    public static string mc_clockutil_minutes => nameof(mc_clockutil_minutes);
    public static string mc_clockutil_seconds => nameof(mc_clockutil_seconds);
    public static string ss_ND_clockutil_days => nameof(ss_ND_clockutil_days);
    public static string ss_ND_clockutil_hours => nameof(ss_ND_clockutil_hours);
    public static string ss_ND_clockutil_minutes => nameof(ss_ND_clockutil_minutes);
    public static string ss_ND_clockutil_seconds => nameof(ss_ND_clockutil_seconds);
    public static string ss_N_s_r_c_i_k_p_t_error => nameof(ss_N_s_r_c_i_k_p_t_error);
    // The activity names the day (Day, the engine day 돛.EvaluationDay) reads from its activity list are the
    // engine's activity codes: break, driving and daily rest.
    public static string ss_btn_checkin => d.hb.돐();
    public static string ss_btn_checkout => nameof(ss_btn_checkout);
    public static string ss_btn_out => nameof(ss_btn_out);
    public static string ss_btn_shortpunch => d.hb.돫();
    public static string ss_paramspecifier => nameof(ss_paramspecifier);
    public static string ss_separator => nameof(ss_separator);
    public static string ss_space => nameof(ss_space);
    public static string ss_tagdate_notfound => nameof(ss_tagdate_notfound);
    public static string ss_workingsegment_f => d.hb.뎚뎴();
}
