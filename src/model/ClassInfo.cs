/*
 * Describes a selectable class entry. The constructor maps classId 0 to 6 to an image id and
 * stores the position, name, rank and selection flag. Any other classId leaves imageId at 0, and
 * extra is not set here.
 */
namespace model
{
    public class ClassInfo
    {
        public int imageId;
        public int x;
        public int y;
        public string name;
        public bool isSelected;
        public int rank;
        public int extra;

        public ClassInfo(int classId, int x, int y, string name, int rank, bool isSelected)
        {
            // Uses the same classId-to-image mapping as GroupMem.
            switch (classId)
            {
                case 0:
                    imageId = 647;
                    break;
                case 1:
                    imageId = 1182;
                    break;
                case 2:
                    imageId = 1181;
                    break;
                case 3:
                    imageId = 643;
                    break;
                case 4:
                    imageId = 645;
                    break;
                case 5:
                    imageId = 676;
                    break;
                case 6:
                    imageId = 1119;
                    break;
            }
            this.x = x;
            this.y = y;
            this.name = name;
            this.rank = rank;
            this.isSelected = isSelected;
        }
    }
}
