/*
 * A weather effect: its type and its amount.
 */
namespace effect
{
    public class WeatherEffect
    {
        public int type;
        public int amount;

        public WeatherEffect(int type, int amount)
        {
            this.type = type;
            this.amount = amount;
        }
    }
}
