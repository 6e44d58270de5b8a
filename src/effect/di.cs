/*
 * A weather effect: its type and its amount.
 */
namespace effect
{
    public class di
    {
        public int type;
        public int amount;

        public di(int type, int amount)
        {
            this.type = type;
            this.amount = amount;
        }
    }
}
