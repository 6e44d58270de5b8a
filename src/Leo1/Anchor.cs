/*
 * Anchors: g centres an image on the point (HCENTER | VCENTER).
 */
namespace Leo1
{
    public class Anchor
    {
        public const int CENTER = lib.mGraphics.HCENTER | lib.mGraphics.VCENTER;
    }
}
