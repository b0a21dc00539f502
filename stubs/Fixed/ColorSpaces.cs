// Stands in for Telerik.Windows.Documents.Fixed.Model.ColorSpaces.RgbColor:
// a small working replacement written from the callers in TorroZa.
namespace Telerik.Windows.Documents.Fixed.Model.ColorSpaces
{
    public class RgbColor
    {
        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public RgbColor(byte r, byte g, byte b) : this(255, r, g, b)
        {
        }

        public RgbColor(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }
    }
}
