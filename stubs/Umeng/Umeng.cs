// Stand-in for Umeng game analytics (Umeng.GA), an analytics service: each call is written to
// the log.
using UnityEngine;

namespace Umeng
{
    /// <summary>
    /// Events only go to the log, so Pay(6, AppStore, 60) logs "Umeng: pay 6 AppStore 60".
    /// </summary>
    public static class GA
    {
        public enum PaySource { AppStore, Source2, Source3, Source4, Source5, Source6, Source7, Source8, Source9, Source10 }
        public enum BonusSource { Source1, Source2, Source3, Source4, Source5, Source6, Source7, Source8, Source9, Source10 }

        static void Log(string text) => Debug.Log("Umeng: " + text);
        public static void Pay(double cash, PaySource source, double coin) => Log("pay " + cash + " " + source + " " + coin);
        public static void Use(string item, int amount, double price) => Log("use " + item + " " + amount + " " + price);
        public static void Bonus(double coin, BonusSource source) => Log("bonus " + coin + " " + source);
        public static void FailLevel(string level) => Log("fail " + level);
        public static void FinishLevel(string level) => Log("finish " + level);
    }
}
