/*
 * The MIDlet of the port: the program is the running TCanvas, so notifyDestroyed closes it.
 */
namespace javax.microedition.midlet
{
    public abstract class MIDlet
    {
        public void notifyDestroyed()
        {
            main.TCanvas.instance.Exit();
        }
    }
}
