/*
 * Checks the labour-code norm on five-day weeks: 40 hours of work yield no violation, 65 hours
 * yield only the weekly violation over 60 hours, and longer shifts get higher grades.
 */
using lornerex.NorvaBex.Core.Data;
using lornerex.NorvaBex.Core.Kontroly;
using lornerex.NorvaBex.Core.Normy;
using lornerex.NorvaBex.Core.Poruseni;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class LabourCodeNormTests
{
    /// <summary>Monday to Friday from 06:00: the given hours of work, then rest to 06:00 the next day.</summary>
    private static KontextKontroly Week(double hours)
    {
        var kontext = new KontextKontroly();
        var monday = new DateTime(2026, 1, 5, 6, 0, 0);
        for (int d = 0; d < 5; d++)
        {
            DateTime t = monday.AddDays(d);
            kontext.zaznamy.Add(new ZaznamCinnosti(t, t.AddHours(hours), Texty.CinnostPrace(), false));
            // Rest runs up to 06:00 the next morning so the days join without gaps.
            kontext.zaznamy.Add(new ZaznamCinnosti(t.AddHours(hours), t.AddDays(1), Texty.CinnostOdpocinek(), true));
        }
        return kontext;
    }

    [Fact]
    public void WeekOf40Hours_YieldsNoViolation()
    {
        Assert.Empty(new NormaZakonikPrace().Kontroluj(Week(8)).Poruseni());
    }

    [Fact]
    public void WeekOver60Hours_YieldsTheWeeklyWorkViolation()
    {
        var poruseni = Assert.IsType<PracovniDobaVTydnuViceNez60Hodin>(Assert.Single(new NormaZakonikPrace().Kontroluj(Week(13)).Poruseni()));
        // Five days of 13 hours give 5 × 780 = 3900 minutes, the duration the violation reports.
        Assert.Equal(3900, poruseni.getDoba());
    }

    [Fact]
    public void ShiftOver13Hours_IsGradedByItsOwnLength()
    {
        var t = new DateTime(2026, 1, 5, 6, 0, 0);
        // Each length, 810, 900 and 1020 minutes, equals its span and gives the grades Nizka,
        // Stredni and Vysoka in turn.
        Assert.Equal(Zavaznost.Nizka, new DelkaSmenyPrekracuje13Hodin(t, t.AddHours(13.5), 810).get_zavaznost());
        Assert.Equal(Zavaznost.Stredni, new DelkaSmenyPrekracuje13Hodin(t, t.AddHours(15), 900).get_zavaznost());
        Assert.Equal(Zavaznost.Vysoka, new DelkaSmenyPrekracuje13Hodin(t, t.AddHours(17), 1020).get_zavaznost());
    }
}
