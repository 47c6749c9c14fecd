/*
 * Four 16×16 bitmaps are made once, when the class is first used. Each getter hands back that same
 * shared instance on every call, so drawing on one or disposing it changes it for every other user
 * of that icon. No getter returns null.
 */
using System.Drawing;

namespace USB_Charger.Properties
{
    /// <summary>
    /// The slot icons. Their art is missing, so each is a blank placeholder image.
    /// </summary>
    internal class Resources
    {
        private static Bitmap maximize1Image = new Bitmap(16, 16);
        private static Bitmap maximize2Image = new Bitmap(16, 16);
        private static Bitmap minimize1Image = new Bitmap(16, 16);
        private static Bitmap minimize2Image = new Bitmap(16, 16);

        internal static Bitmap maximize1
        {
            get
            {
                return maximize1Image;
            }
        }

        internal static Bitmap maximize2
        {
            get
            {
                return maximize2Image;
            }
        }

        internal static Bitmap minimize1
        {
            get
            {
                return minimize1Image;
            }
        }

        internal static Bitmap minimize2
        {
            get
            {
                return minimize2Image;
            }
        }
    }
}
