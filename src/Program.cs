/*
 * Starts the client: the game canvas runs until its window closes.
 */
public static class Program
{
    public static void Main()
    {
        using (main.CCanvas canvas = new main.CCanvas())
        {
            canvas.Run();
        }
    }
}
