// Stand-in for Umeng analytics (Umeng.GA): no analytics service is linked; the calls record nothing
// that the game reads.
namespace Umeng
{
    public static class GA
    {
        public enum PaySource { AppStore }
        public static void Buy(string item, int amount, double price) { }
        public static void Pay(double cash, PaySource source, string item, int amount, double price) { }
    }
}
