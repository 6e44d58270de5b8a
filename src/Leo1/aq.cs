/*
 * Anchors: g centres an image on the point (HCENTER | VCENTER).
 */
namespace Leo1
{
    public class aq
    {
        public const int g = lib.mGraphics.HCENTER | lib.mGraphics.VCENTER;
    }
}
