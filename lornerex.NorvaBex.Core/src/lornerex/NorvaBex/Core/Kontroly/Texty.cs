// Text table of the norm checks: each accessor returns its own name (the texts are not in the dump).
namespace lornerex.NorvaBex.Core.Kontroly
{
    /// <summary>
    /// Stateless holder of text accessors: each method is expression-bodied and returns a string
    /// fixed at compile time. Every call yields the same value, so no setup or call order is
    /// needed.
    /// </summary>
    internal static class Texty
    {
        /// <summary>
        /// Each accessor returns exactly its identifier. For example, CinnostPrace() returns the
        /// string CinnostPrace. Renaming any of these methods therefore also changes the text its
        /// callers receive.
        /// </summary>
        public static string CinnostOdpocinek() => nameof(CinnostOdpocinek);
        public static string CinnostPohotovost() => nameof(CinnostPohotovost);
        public static string CinnostPrace() => nameof(CinnostPrace);
        public static string CinnostPrestavka() => nameof(CinnostPrestavka);
        public static string CinnostRizeni() => nameof(CinnostRizeni);
        public static string CinnostVolno() => nameof(CinnostVolno);
        /// <summary>
        /// The Citace accessors follow the same rule. The returned text is the full identifier with
        /// its digits, for example CitaceClen7Odst10.
        /// </summary>
        public static string CitaceClen7Odst10() => nameof(CitaceClen7Odst10);
        public static string CitaceJizdaJakoPrestavka() => nameof(CitaceJizdaJakoPrestavka);
        public static string CitaceNevypnutiTachografu() => nameof(CitaceNevypnutiTachografu);
        public static string CitacePouzitiTachografu() => nameof(CitacePouzitiTachografu);
        public static string CitacePrestavka9Hodin() => nameof(CitacePrestavka9Hodin);
        public static string CitacePrestavkaPod9Hodin() => nameof(CitacePrestavkaPod9Hodin);
        public static string CitaceZakonikPrace() => nameof(CitaceZakonikPrace);
        public static string Clanek9Odst3PismA() => nameof(Clanek9Odst3PismA);
        public static string Clanek9Odst3PismB() => nameof(Clanek9Odst3PismB);
        public static string Clanek9Odst3PismC() => nameof(Clanek9Odst3PismC);
        /// <summary>
        /// The underscore and digits stay in the result, so this call returns
        /// ClanekNarizeni165_2014 character for character.
        /// </summary>
        public static string ClanekNarizeni165_2014() => nameof(ClanekNarizeni165_2014);
        public static string ClanekPracovniDoba() => nameof(ClanekPracovniDoba);
        /// <summary>
        /// These are methods rather than properties, so callers invoke them with parentheses. Each
        /// call still returns only the method's own identifier.
        /// </summary>
        public static string NormaZakonikPraceKod() => nameof(NormaZakonikPraceKod);
        public static string NormaZakonikPraceNazev() => nameof(NormaZakonikPraceNazev);
        public static string OdstavecPrestavky() => nameof(OdstavecPrestavky);
        public static string OdstavecZakonikPrace() => nameof(OdstavecZakonikPrace);
        public static string VerzeZakonikPraceDatum() => nameof(VerzeZakonikPraceDatum);
        public static string VerzeZakonikPraceJmeno() => nameof(VerzeZakonikPraceJmeno);
        public static string VerzeZakonikPraceKratkyNazev() => nameof(VerzeZakonikPraceKratkyNazev);
        public static string VerzeZakonikPraceReadme() => nameof(VerzeZakonikPraceReadme);
    }
}
