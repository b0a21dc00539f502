// Stands in for Telerik.Windows.Documents.Fixed.Model.Editing (FixedContentEditor, Block) and its
// Flow.HorizontalAlignment: a small working replacement written from the callers in TorroZa.
// Units are 1/96 inch with y down from the top edge; text is drawn with iTextSharp's built-in fonts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using iTextSharp.text.pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using Telerik.Windows.Documents.Fixed.Model.Fonts;

namespace Telerik.Windows.Documents.Fixed.Model.Editing.Flow
{
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Editing
{
    public class GraphicProperties
    {
        public RgbColor FillColor { get; set; } = new RgbColor(0, 0, 0);
    }

    public class TextProperties
    {
        public FontBase Font { get; set; } = FontsRepository.Helvetica;

        public double FontSize { get; set; } = 12;
    }

    /// <summary>
    /// Position of the next drawing: Rotate and Translate each set their part, they do not add up.
    /// </summary>
    public class EditorPosition
    {
        private double _angle;
        private double _x;
        private double _y;

        public void Rotate(double angle)
        {
            _angle = angle;
        }

        public void Translate(double x, double y)
        {
            _x = x;
            _y = y;
        }

        internal void Apply(PdfContentByte cb)
        {
            double rad = _angle * Math.PI / 180;
            cb.ConcatCtm((float)Math.Cos(rad), (float)Math.Sin(rad), (float)-Math.Sin(rad), (float)Math.Cos(rad), (float)_x, (float)_y);
        }

        internal EditorPosition Copy()
        {
            return (EditorPosition)MemberwiseClone();
        }
    }

    public class Block
    {
        private readonly List<string> _lines = new List<string> { "" };

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public TextProperties TextProperties { get; } = new TextProperties();

        public GraphicProperties GraphicProperties { get; } = new GraphicProperties();

        public void InsertText(string text)
        {
            _lines[_lines.Count - 1] += text;
        }

        public void InsertLineBreak()
        {
            _lines.Add("");
        }

        /// <summary>
        /// Size of the text without wrapping: the widest line and one line height for each line.
        /// </summary>
        public Size Measure(Size availableSize)
        {
            float size = (float)TextProperties.FontSize;
            return new Size(_lines.Max(l => TextProperties.Font.BaseFont.GetWidthPoint(l, size)), _lines.Count * size * 1.2);
        }

        internal void Draw(PdfContentByte cb, double width)
        {
            BaseFont font = TextProperties.Font.BaseFont;
            float size = (float)TextProperties.FontSize;
            RgbColor color = GraphicProperties.FillColor;
            if (color.A < 255)
            {
                cb.SetGState(new PdfGState { FillOpacity = color.A / 255f });
            }
            cb.SetRgbColorFill(color.R, color.G, color.B);
            cb.BeginText();
            cb.SetFontAndSize(font, size);
            for (int i = 0; i < _lines.Count; i++)
            {
                double free = width - font.GetWidthPoint(_lines[i], size);
                double x = HorizontalAlignment == HorizontalAlignment.Left ? 0 : HorizontalAlignment == HorizontalAlignment.Center ? free / 2 : free;
                // The text matrix turns the glyphs upright again in the y-down page space.
                cb.SetTextMatrix(1, 0, 0, -1, (float)x, i * size * 1.2f + font.GetFontDescriptor(BaseFont.ASCENT, size));
                cb.ShowText(_lines[i]);
            }
            cb.EndText();
        }
    }

    public class FixedContentEditor
    {
        private readonly RadFixedPage _page;

        public EditorPosition Position { get; } = new EditorPosition();

        public GraphicProperties GraphicProperties { get; } = new GraphicProperties();

        public FixedContentEditor(RadFixedPage page)
        {
            _page = page;
        }

        /// <summary>
        /// Draws a line of 1 unit in the fill colour.
        /// </summary>
        public void DrawLine(Point point1, Point point2)
        {
            EditorPosition position = Position.Copy();
            RgbColor color = GraphicProperties.FillColor;
            _page.Content.Add(cb =>
            {
                position.Apply(cb);
                cb.SetRgbColorStroke(color.R, color.G, color.B);
                cb.SetLineWidth(1);
                cb.MoveTo(point1.X, point1.Y);
                cb.LineTo(point2.X, point2.Y);
                cb.Stroke();
            });
        }

        public void DrawBlock(Block block, Size size)
        {
            EditorPosition position = Position.Copy();
            _page.Content.Add(cb =>
            {
                position.Apply(cb);
                block.Draw(cb, size.Width);
            });
        }
    }
}
