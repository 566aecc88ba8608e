// Part of a stand-in for the Unity engine (the maths types), written from the game's calls.

namespace UnityEngine
{
    // Edge insets (padding/margins) in whole pixels. A class, so instances are shared by reference.
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left; this.right = right; this.top = top; this.bottom = bottom;
        }

        public override string ToString() =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom);
    }
}
