// Stands in for Telerik.Windows.Documents.Fixed.Model.Fonts (FontsRepository, FontBase):
// a small working replacement written from the callers in TorroZa, using iTextSharp's built-in fonts.
using iTextSharp.text.pdf;

namespace Telerik.Windows.Documents.Fixed.Model.Fonts
{
    public class FontBase
    {
        internal BaseFont BaseFont { get; }

        internal FontBase(BaseFont baseFont)
        {
            BaseFont = baseFont;
        }
    }

    public static class FontsRepository
    {
        public static FontBase Helvetica { get; } = new FontBase(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false));
    }
}
