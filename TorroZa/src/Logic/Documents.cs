/*
 * Holds a PDF loaded from the file named in DocInfos, or a document with one blank page when that
 * file does not exist, together with margins and header, footer and left-margin settings that it
 * can save to XML and restore from it. DrawFooterHeaderLeftMarginInfosToPDF copies the loaded
 * document and, page by page, resolves placeholders in each configured text, then draws punch and
 * fold marks, header and footer blocks, a watermark and a vertical left-margin text onto the copy
 * through one shared editor per page. The untouched import stays in documentOriginal while
 * PDFDocument exposes the decorated copy, so drawing can be repeated without stacking marks.
 * Changing DocInfos.Filename reloads the file through a property-change handler.
 * HeaderFooterOptions holds the three texts of one band and serializes them to child elements.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using TorroZa.Properties;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model;
using Telerik.Windows.Documents.Fixed.Model.ColorSpaces;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Fonts;
using Telerik.Windows.Documents.Fixed.Model.Editing.Flow;
using System.Windows;
using System.ComponentModel;
using HorizontalAlignment = Telerik.Windows.Documents.Fixed.Model.Editing.Flow.HorizontalAlignment;

namespace TorroZa.Logic
{
    /// <summary>
    /// Klasse zum einlesen und bearbeiten von Dokumenten und entkapselt die Funktionen von Telerik.
    /// </summary>
    public class Documents
    {
        /// <summary>
        /// The HTML comment that marks a page break.
        /// </summary>
        public static readonly string PageBreakComment = "<!-- pagebreak -->";

        private double borderBottom;
        /// <summary>
        /// The imported or newly created document; drawing never writes to it, only to clones of
        /// it, so it is the source that each redraw starts from.
        /// </summary>
        protected RadFixedDocument documentOriginal;
        /// <summary>
        /// What PDFDocument returns: the same instance as documentOriginal right after loading, and
        /// a decorated clone after DrawFooterHeaderLeftMarginInfosToPDF.
        /// </summary>
        private RadFixedDocument pdfDocument;

        public Info DocInfos { get; set; }

        /// <summary>
        /// Text drawn diagonally across every page; blank or whitespace-only text draws nothing.
        /// </summary>
        public string WatermarkShareware { get; set; }

        /// <summary>
        /// Margins are stored in units that the drawing code multiplies by 10 before converting
        /// from millimetres, so the default 2 becomes 20 mm, about 75.59 after conversion.
        /// </summary>
        public double BorderTop { get; set; }

        public double BorderBottom
        {
            get { return borderBottom; }
            set { borderBottom = value; }
        }

        public double BorderLeft { get; set; }

        public double BorderRight { get; set; }

        public HeaderFooterOptions Footer { get; set; }

        public HeaderFooterOptions Header { get; set; }

        public LeftBorderOptions LeftBorderOptions { get; set; }

        public RadFixedDocument PDFDocument
        {
            get { return pdfDocument; }
        }

        /// <summary>
        /// Without a file name DocInfos.Filename is unset, so readRadFixedDocument falls back to a
        /// document with one empty page.
        /// </summary>
        public Documents()
        {
            Init();
            readRadFixedDocument();
        }

        private void Init()
        {
            BorderBottom = 2.0;
            BorderLeft = 1.5;
            BorderRight = 2;
            BorderTop = 2;

            DocInfos = new Info();
            // Subscribed here so that later changes of Filename reload the PDF; it is attached
            // before the other constructor assigns any filename.
            DocInfos.PropertyChanged += FileName_PropertyChanged;
            LeftBorderOptions = new LeftBorderOptions();

            WatermarkShareware = "";

            // Both bands start with empty texts, so ReplacePlaceholder receives non-null strings
            // until a caller assigns null.
            Header = new HeaderFooterOptions();
            Footer = new HeaderFooterOptions();
        }

        public Documents(string documentSource)
        {
            Init();
            // If Info raises a Filename change here, the handler attached in Init loads the file
            // before the explicit read below, which then loads it again.
            this.DocInfos.Filename = documentSource;

            readRadFixedDocument();
        }

        /// <summary>
        /// Writes the margins and all option groups under one new child of content and returns that
        /// child. Numbers use double.ToString with the current culture, so ReadDocPropFromXML
        /// parses them back correctly only under a culture with the same decimal separator.
        /// </summary>
        public XmlElement AddDocPropToXML(XmlDocument document, XmlElement content)
        {
            XmlElement docProps = document.CreateElement("QuabeTec");
            content.AppendChild(docProps);

            XmlElement element = document.CreateElement("borderleft");
            element.InnerText = this.BorderLeft.ToString();
            docProps.AppendChild(element);

            element = document.CreateElement("borderright");
            element.InnerText = this.BorderRight.ToString();
            docProps.AppendChild(element);

            element = document.CreateElement("bordertop");
            element.InnerText = this.BorderTop.ToString();
            docProps.AppendChild(element);

            element = document.CreateElement("borderbottom");
            element.InnerText = this.BorderBottom.ToString();
            docProps.AppendChild(element);

            // Info, both bands and LeftBorderOptions each append their own child elements beneath
            // docProps; the header and footer calls differ only by the element name passed in.
            this.DocInfos.AddDocInfoToXML(document, docProps);

            Header.AddDocInfoToXML(document, docProps, "header");
            Footer.AddDocInfoToXML(document, docProps, "footer");

            LeftBorderOptions.AddDocInfoToXML(document, docProps);

            return docProps;
        }

        public void ReadDocPropFromXML(XmlNode docProp)
        {
            XmlElement element = docProp["borderleft"];
            if (element != null)
            {
                this.BorderLeft = Convert.ToDouble(element.InnerText);
            }
            element = docProp["borderright"];
            if (element != null)
            {
                this.BorderRight = Convert.ToDouble(element.InnerText);
            }
            element = docProp["bordertop"];
            if (element != null)
            {
                this.BorderTop = Convert.ToDouble(element.InnerText);
            }
            element = docProp["borderbottom"];
            if (element != null)
            {
                this.BorderBottom = Convert.ToDouble(element.InnerText);
            }

            // The nested groups parse their own content; each receives only its matching child
            // element.
            element = docProp["DocInfo"];
            if (element != null)
            {
                this.DocInfos.ReadDocInfoFromXML(element);
            }
            element = docProp["header"];
            if (element != null)
            {
                this.Header.ReadDocInfoFromXML(element);
            }
            element = docProp["footer"];
            if (element != null)
            {
                this.Footer.ReadDocInfoFromXML(element);
            }
            element = docProp["LeftBoderOptions"];
            if (element != null)
            {
                LeftBorderOptions.ReadDocInfoFromXML(element);
            }

        }

        /// <summary>
        /// File.Exists returns false for a null or missing path, so a file that cannot be found
        /// yields a blank one-page document instead of an exception; errors while importing an
        /// existing file still propagate.
        /// </summary>
        private void readRadFixedDocument()
        {
            // read pdf document
            if (File.Exists(DocInfos?.Filename))
            {
                PdfFormatProvider provider = new PdfFormatProvider();
                using (Stream stream = File.OpenRead(DocInfos.Filename))
                {
                    documentOriginal = provider.Import(stream);
                    // Both fields share one instance until drawing replaces pdfDocument with a
                    // clone, so reloading here also discards any previously drawn decorations.
                    pdfDocument = documentOriginal;
                }
            }
            else
            {
                CreatePDFDocWithEmptyPage();
            }
        }

        /// <summary>
        /// Keeps the class usable without a source file: drawing and metadata then work on a single
        /// page of default size.
        /// </summary>
        private void CreatePDFDocWithEmptyPage()
        {
            // pdf document with a empty page
            documentOriginal = new RadFixedDocument();
            RadFixedPage page = new RadFixedPage();
            documentOriginal.Pages.Add(page);
            pdfDocument = documentOriginal;
            return;
        }

        /// <summary>
        /// Only the PDF currently exposed by PDFDocument is changed, whether that is the original
        /// or a decorated clone. Creator, Subject and Keywords are joined with "; ", so Creator
        /// "A", Subject "B" and empty Keywords give "A; B; ".
        /// </summary>
        public void SetDocumentInfos()
        {
            // document is available and DocInfo from TorroZa.dll is set
            if (pdfDocument != null && DocInfos != null)
            {
                pdfDocument.DocumentInfo.Author = DocInfos.Author;
                pdfDocument.DocumentInfo.Title = DocInfos.Title;
                pdfDocument.DocumentInfo.Description = DocInfos.Creator + "; " +
                                                       DocInfos.Subject + "; " +
                                                       DocInfos.Keywords;
            }
        }

        /// <summary>
        /// Every call starts from a fresh clone of documentOriginal, so calling it again after
        /// changing options replaces the earlier decoration instead of adding to it. Page numbers
        /// passed to ReplacePlaceholder are one-based: for i = 2 of 5 pages the texts get 3 and 5.
        /// </summary>
        public void DrawFooterHeaderLeftMarginInfosToPDF()
        {
            // only if document and footer is available
            if (pdfDocument != null && Footer != null)
            {
                // clone document because it should only display
                pdfDocument = documentOriginal.Clone();

                if (pdfDocument.Pages.Count > 0)
                {
                    for (int i = 0; i < pdfDocument.Pages.Count; i++)
                    {
                        // translate string of footer and header
                        string strFooterLeft = ReplacePlaceholder(Footer.TextLeft, i + 1, pdfDocument.Pages.Count);
                        string strFooterMiddle = ReplacePlaceholder(Footer.TextMiddle, i + 1, pdfDocument.Pages.Count);
                        string strFooterRight = ReplacePlaceholder(Footer.TextRight, i + 1, pdfDocument.Pages.Count);

                        string strHeaderLeft = ReplacePlaceholder(Header.TextLeft, i + 1, pdfDocument.Pages.Count);
                        string strHeaderMiddle = ReplacePlaceholder(Header.TextMiddle, i + 1, pdfDocument.Pages.Count);
                        string strHeaderRight = ReplacePlaceholder(Header.TextRight, i + 1, pdfDocument.Pages.Count);

                        string strLeftBorderOptions = ReplacePlaceholder(this.LeftBorderOptions.Text, i + 1, pdfDocument.Pages.Count);

                        // One editor serves all drawing on this page. The helpers below change
                        // editor.Position and none resets it, so whatever position state the
                        // library keeps after one helper is where the next one starts; keep this
                        // order when adding or moving calls.
                        FixedContentEditor editor = new FixedContentEditor(pdfDocument.Pages[i]);

                        DrawPuncherMarkToPDF(editor, pdfDocument.Pages[i]);
                        DrawFoldMarksToPDF(editor, pdfDocument.Pages[i]);

                        DrawLeftBlockToFooter(editor, pdfDocument.Pages[i], strFooterLeft);
                        DrawMiddleBlockToFooter(editor, pdfDocument.Pages[i], strFooterMiddle);
                        DrawRightBlockToFooter(editor, pdfDocument.Pages[i], strFooterRight);

                        DrawLeftBlockToHeader(editor, pdfDocument.Pages[i], strHeaderLeft);
                        DrawMiddleBlockToHeader(editor, pdfDocument.Pages[i], strHeaderMiddle);
                        DrawRightBlockToHeader(editor, pdfDocument.Pages[i], strHeaderRight);

                        DrawWatermarkTextToPDF(editor, pdfDocument.Pages[i], WatermarkShareware);
                        DrawLeftTextToPDF(editor, pdfDocument.Pages[i], strLeftBorderOptions);
                    }
                }
            }
        }

        /// <summary>
        /// Draws a 6 mm horizontal mark from the left edge at half the page height when
        /// PrintPuncherMark is true.
        /// </summary>
        private void DrawPuncherMarkToPDF(FixedContentEditor editor, RadFixedPage page)
        {
            if (LeftBorderOptions.PrintPuncherMark == true)
            {
                double pointWidth = ConvertMillimeterToPoint(6);
                Point beginPoint = new Point(0, page.Size.Height / 2);
                Point endPoint = new Point(pointWidth, page.Size.Height / 2);
                editor.GraphicProperties.FillColor = new RgbColor(0, 0, 0);
                editor.DrawLine(beginPoint, endPoint);
            }
        }

        /// <summary>
        /// Draws two 4 mm marks from the left edge at heights chosen by the DIN type: 87 and 192 mm
        /// for A4TypeA, 105 and 210 mm for A4TypeB, each converted with ConvertMillimeterToPoint.
        /// </summary>
        private void DrawFoldMarksToPDF(FixedContentEditor editor, RadFixedPage page)
        {
            if (LeftBorderOptions.PrintFoldMarks != DINType.none)
            {
                double pointWidth = ConvertMillimeterToPoint(4);
                double pointHeightOne, pointHeightTwo;

                if (LeftBorderOptions.PrintFoldMarks == DINType.A4TypeA)
                {
                    pointHeightOne = ConvertMillimeterToPoint(87);
                    pointHeightTwo = ConvertMillimeterToPoint(192);
                }
                else if (LeftBorderOptions.PrintFoldMarks == DINType.A4TypeB)
                {
                    pointHeightOne = ConvertMillimeterToPoint(105);
                    pointHeightTwo = ConvertMillimeterToPoint(210);
                }
                else
                {
                    // Any other value that is not none puts both marks at the top edge (y = 0).
                    pointHeightOne = 0;
                    pointHeightTwo = 0;
                }

                Point beginPointOne = new Point(0, pointHeightOne);
                Point endPointOne = new Point(pointWidth, pointHeightOne);
                Point beginPointTwo = new Point(0, pointHeightTwo);
                Point endPointTwo = new Point(pointWidth, pointHeightTwo);
                editor.GraphicProperties.FillColor = new RgbColor(0, 0, 0);
                editor.DrawLine(beginPointOne, endPointOne);
                editor.DrawLine(beginPointTwo, endPointTwo);
            }
        }

        /// <summary>
        /// Writes the left-margin text in 10-point centred Helvetica, turned by -90 degrees. The x
        /// offset is half the left margin, so the default 1.5 gives 15 mm, about 56.69, and x of
        /// about 28.35; y sits 5 above the bottom margin line.
        /// </summary>
        private void DrawLeftTextToPDF(FixedContentEditor editor, RadFixedPage page, string text)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                RgbColor textColor = new RgbColor(0, 0, 0);

                Block block = CreateTextBlock(text, 10, textColor, HorizontalAlignment.Center);

                double leftMM = ConvertMillimeterToPoint(BorderLeft * 10);
                double bottomMM = ConvertMillimeterToPoint(BorderBottom * 10);

                Double angle = -90;
                editor.Position.Rotate(angle);

                // The measured size, not the page size, is what DrawBlock receives, so the block
                // takes only the room its text needs within the page less 10 each way.
                Size sz = block.Measure(new Size(page.Size.Width - 10, page.Size.Height - 10));

                editor.Position.Translate(leftMM / 2, page.Size.Height - bottomMM - 5);

                editor.DrawBlock(block, sz);
            }
        }

        /// <summary>
        /// Draws the watermark in 80-point Helvetica tilted by -45 degrees. The four-argument
        /// RgbColor takes alpha first, so 128 makes the black text about half transparent.
        /// </summary>
        private void DrawWatermarkTextToPDF(FixedContentEditor editor, RadFixedPage page, string text)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                RgbColor textColor = new RgbColor(128, 0, 0, 0);

                Block block = CreateTextBlock(text, 80, textColor, HorizontalAlignment.Center);

                Double angle = -45;
                editor.Position.Rotate(angle);
                editor.Position.Translate(0, page.Size.Width);

                // The width limit is the page width divided by the absolute sine of -45 degrees,
                // about 1.414 times the width; for a width of 600 the block may be about 848.5
                // wide, the length of a 45-degree line across that width. The height is unbounded.
                editor.DrawBlock(block, new Size(page.Size.Width / Math.Abs(Math.Sin(angle * Math.PI / 180)), Double.MaxValue));
            }
        }

        /// <summary>
        /// Places the header's left block at the left margin, half-way down the top margin: with
        /// BorderTop 2 that is 20 mm, about 75.59, so y is about 37.80.
        /// </summary>
        private void DrawLeftBlockToHeader(FixedContentEditor editor, RadFixedPage page, string text)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                RgbColor rgbColorBlack = new RgbColor(0, 0, 0);

                Block block = CreateTextBlock(text, 11, rgbColorBlack, HorizontalAlignment.Left);

                double leftMM = ConvertMillimeterToPoint(BorderLeft * 10);
                double topMM = ConvertMillimeterToPoint(BorderTop * 10);

                Size sz = block.Measure(new Size(page.Size.Width - 10, page.Size.Height - 10));
                editor.Position.Translate(leftMM, topMM / 2);
                editor.DrawBlock(block, sz);
            }
        }

        /// <summary>
        /// Subtracting the measured width from the right margin line makes the block end at the
        /// margin whatever the text length.
        /// </summary>
        private void DrawRightBlockToHeader(FixedContentEditor editor, RadFixedPage page, string text)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                RgbColor rgbColorBlack = new RgbColor(0, 0, 0);

                Block block = CreateTextBlock(text, 11, rgbColorBlack, HorizontalAlignment.Right);

                double rightMM = ConvertMillimeterToPoint(BorderRight * 10);
                double topMM = ConvertMillimeterToPoint(BorderTop * 10);

                Size sz = block.Measure(new Size(page.Size.Width - 10, page.Size.Height - 10));
                editor.Position.Translate(page.Size.Width - rightMM - sz.Width, topMM / 2);
                editor.DrawBlock(block, sz);
            }
        }

        /// <summary>
        /// Centres the block by starting half its measured width left of the page centre, at the
        /// same y as the other header blocks.
        /// </summary>
        private void DrawMiddleBlockToHeader(FixedContentEditor editor, RadFixedPage page, string text)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                RgbColor rgbColorBlack = new RgbColor(0, 0, 0);

                Block block = CreateTextBlock(text, 11, rgbColorBlack, HorizontalAlignment.Center);

                double topMM = ConvertMillimeterToPoint(BorderTop * 10);

                Size sz = block.Measure(new Size(page.Size.Width - 10, page.Size.Height - 10));
                editor.Position.Translate(page.Size.Width / 2 - sz.Width / 2, topMM / 2);
                editor.DrawBlock(block, sz);
            }
        }

        /// <summary>
        /// Footer blocks start 5 below the bottom margin line: with BorderBottom 2, about 75.59 is
        /// subtracted from the page height before 5 is added.
        /// </summary>
        private void DrawLeftBlockToFooter(FixedContentEditor editor, RadFixedPage page, string text)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                RgbColor rgbColorBlack = new RgbColor(0, 0, 0);

                Block block = CreateTextBlock(text, 11, rgbColorBlack, HorizontalAlignment.Left);

                double leftMM = ConvertMillimeterToPoint(BorderLeft * 10);
                double bottomMM = ConvertMillimeterToPoint(BorderBottom * 10);

                Size sz = block.Measure(new Size(page.Size.Width - 10, page.Size.Height - 10));
                editor.Position.Translate(leftMM, page.Size.Height - bottomMM + 5);
                editor.DrawBlock(block, sz);
            }
        }

        /// <summary>
        /// Same right-edge alignment as the right header block, at the footer's y.
        /// </summary>
        private void DrawRightBlockToFooter(FixedContentEditor editor, RadFixedPage page, string text)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                RgbColor rgbColorBlack = new RgbColor(0, 0, 0);

                Block block = CreateTextBlock(text, 11, rgbColorBlack, HorizontalAlignment.Right);

                double rightMM = ConvertMillimeterToPoint(BorderRight * 10);
                double bottomMM = ConvertMillimeterToPoint(BorderBottom * 10);

                Size sz = block.Measure(new Size(page.Size.Width - 10, page.Size.Height - 10));
                editor.Position.Translate(page.Size.Width - rightMM - sz.Width, page.Size.Height - bottomMM + 5);
                editor.DrawBlock(block, sz);
            }
        }

        /// <summary>
        /// Horizontal centring as in the middle header block, at the footer's y.
        /// </summary>
        private void DrawMiddleBlockToFooter(FixedContentEditor editor, RadFixedPage page, string text)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                RgbColor rgbColorBlack = new RgbColor(0, 0, 0);

                Block block = CreateTextBlock(text, 11, rgbColorBlack, HorizontalAlignment.Center);

                double bottomMM = ConvertMillimeterToPoint(BorderBottom * 10);

                Size sz = block.Measure(new Size(page.Size.Width - 10, page.Size.Height - 10));
                editor.Position.Translate(page.Size.Width / 2 - sz.Width / 2, page.Size.Height - bottomMM + 5);
                editor.DrawBlock(block, sz);
            }
        }

        /// <summary>
        /// Builds a Helvetica block with one text row per input line. Listing "\r\n" before "\r"
        /// and "\n" keeps Windows line endings from producing extra empty rows, and
        /// StringSplitOptions.None keeps intended blank lines.
        /// </summary>
        private Block CreateTextBlock(string text, double fontSize, RgbColor rgbColor, HorizontalAlignment alignment)
        {
            Block block = new Block();

            block.HorizontalAlignment = alignment;
            block.TextProperties.Font = FontsRepository.Helvetica;
            block.TextProperties.FontSize = fontSize;
            block.GraphicProperties.FillColor = rgbColor;

            string[] array = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

            // Every row, including the last, is followed by a line break, so the block always ends
            // with a break.
            foreach (string row in array)
            {
                block.InsertText(row);
                block.InsertLineBreak();
            }
            return block;
        }

        /// <summary>
        /// Multiplies by a fixed factor: 20 mm gives about 75.59 and 6 mm about 22.68.
        /// </summary>
        private double ConvertMillimeterToPoint(double mm)
        {
            double factor = 3.7795275590551185;
            return mm * factor;
        }

        /// <summary>
        /// Replaces each placeholder token from the resources with its value in a fixed order. Date
        /// and time are read on every call, so texts drawn at different moments can show different
        /// times. A null Author or Title makes string.Replace remove that token, while the file
        /// name and path tokens stay as written when Filename is blank. Page number and count
        /// default to 0 when not passed.
        /// </summary>
        private string ReplacePlaceholder(string strWithPlaceholder, int pageNo = 0, int pagesNo = 0)
        {
            string text = strWithPlaceholder;
            text = text.Replace(Resources.PlaceholderPageNumber, pageNo.ToString());
            text = text.Replace(Resources.PlaceholderPageNumbers, pagesNo.ToString());

            text = text.Replace(Resources.PlaceholderDate, DateTime.Today.ToShortDateString());
            text = text.Replace(Resources.PlaceholderTime, DateTime.Now.ToLongTimeString());
            text = text.Replace(Resources.PlaceholderAuthor, DocInfos.Author);
            text = text.Replace(Resources.PlaceholderTitle, DocInfos.Title);
            if (!String.IsNullOrWhiteSpace(DocInfos.Filename))
            {
                text = text.Replace(Resources.PlaceholderFilename, Path.GetFileName(DocInfos.Filename));
                // Path.GetFullPath resolves a relative name against the current directory.
                text = text.Replace(Resources.PlaceholderPath, Path.GetFullPath(DocInfos.Filename));
            }

            return text;
        }

        /// <summary>
        /// Only a Filename change on this document's own Info triggers a reload; other properties
        /// and other senders are ignored. After a reload PDFDocument shows the plain import until
        /// drawing runs again.
        /// </summary>
        private void FileName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == DocInfos && "Filename" == e.PropertyName)
            {
                readRadFixedDocument();
            }
        }
    }

    /// <summary>
    /// Text triple for one header or footer band; it raises PropertyChanged with the property name
    /// on every assignment, even when the value is unchanged.
    /// </summary>
    public class HeaderFooterOptions : INotifyPropertyChanged
    {
        private string textLeft;
        private string textMiddle;
        private string textRight;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Empty defaults keep the Replace calls in the drawing code away from null strings.
        /// </summary>
        public HeaderFooterOptions()
        {
            TextLeft = "";
            TextMiddle = "";
            TextRight = "";
        }

        public HeaderFooterOptions(string textleft, string textmiddle, string textright)
        {
            TextLeft = textleft;
            TextMiddle = textmiddle;
            TextRight = textright;
        }

        public string TextLeft
        {
            get { return textLeft; }
            set { textLeft = value; OnPropertyChanged("TextLeft"); }
        }

        public string TextMiddle
        {
            get { return textMiddle; }
            set { textMiddle = value; OnPropertyChanged("TextMiddle"); }
        }

        public string TextRight
        {
            get { return textRight; }
            set { textRight = value; OnPropertyChanged("TextRight"); }
        }

        /// <summary>
        /// Creates an element with the caller's name, so one class serves both the header and
        /// footer tags, and writes textleft, textmiddle and textright beneath it in that order.
        /// </summary>
        public XmlElement AddDocInfoToXML(XmlDocument document, XmlElement content, string elementText)
        {
            XmlElement docProps = document.CreateElement(elementText);
            content.AppendChild(docProps);

            XmlElement element = document.CreateElement("textleft");
            element.InnerText = this.TextLeft;
            docProps.AppendChild(element);

            element = document.CreateElement("textmiddle");
            element.InnerText = this.TextMiddle;
            docProps.AppendChild(element);

            element = document.CreateElement("textright");
            element.InnerText = this.TextRight;
            docProps.AppendChild(element);

            return docProps;
        }

        /// <summary>
        /// A missing child element leaves the matching text unchanged; each text that is found is
        /// assigned through its property and so raises PropertyChanged.
        /// </summary>
        public void ReadDocInfoFromXML(XmlNode headerfooter)
        {
            XmlElement element = headerfooter["textleft"];
            if (element != null)
            {
                this.TextLeft = element.InnerText;
            }
            element = headerfooter["textmiddle"];
            if (element != null)
            {
                this.TextMiddle = element.InnerText;
            }
            element = headerfooter["textright"];
            if (element != null)
            {
                this.TextRight = element.InnerText;
            }
        }
    }
}
