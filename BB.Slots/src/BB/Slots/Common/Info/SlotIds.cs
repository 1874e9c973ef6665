/*
 * Names each slot game's numeric id as a public int constant. Every value is distinct, and the
 * values are listed in ascending order. Public const values are copied into each assembly compiled
 * against them, so changing one means rebuilding those assemblies too.
 */
namespace BB.Slots.Common.Info
{
    public static class SlotIds
    {
        public const int ShrineOfTheShogun = 263;
        public const int MoonlitWoods = 279;
        public const int FortunesFate = 280;
        public const int MoonlitWoodsHr = 314;
        public const int ButterflyFalls = 338;
        public const int HogWild = 398;
        public const int SurfinSafari = 624;
        public const int PiggyBankHeist = 636;
        public const int TrickOrTreat = 772;
        public const int Transylvania = 782;
        public const int PenguinParty = 788;
        public const int LuckyLady = 816;
        public const int SweetAndSticky = 844;
        public const int Oz = 862;
        public const int PenguinBeachParty = 872;
        public const int JackpotInvasion = 874;
        public const int SushiSlots = 896;
        public const int TowerHeist = 898;
        public const int ZalnoRiaCove = 900;
        public const int TikiLuau = 902;
        public const int TombOfTheGoldenMonkey = 904;
        public const int DaisysDiner = 906;
        public const int GemstoneCaverns = 910;
        public const int Whodunit = 912;
        public const int ChanceEncounter = 916;
        public const int SugarAndSpice = 920;
        public const int SpicyHotJackpots = 948;
        public const int CatchingLeprechauns = 952;
        public const int PuppyLove = 962;
        public const int AgentBacon = 970;
    }
}
