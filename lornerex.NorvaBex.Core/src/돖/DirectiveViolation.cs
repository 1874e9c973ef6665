/*
 * Shared base for directive findings: it returns the directive's localized norm name and the same
 * d.hb.뎓돎() key that DirectiveNorm.돇 returns.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Localization;

namespace 돖;

internal abstract class DirectiveViolation : 돛.Finding
{
	public override string 뎛()
	{
		return locMessages.n_2002_15_ES_norma;
	}

	public override string 돏()
	{
		return d.hb.뎓돎();
	}
}
