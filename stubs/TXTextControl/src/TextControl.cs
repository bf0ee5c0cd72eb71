// Stand-in for the commercial word-processor control (TXTextControl). It is a RichTextBox whose
// text is the document in a plain format, which is also what Save writes and Load reads:
//   «name» or «name|text»   a text field (the control shows «text»)
//   [tabla N] ... [/tabla]  a table with ID N; each row a line "| cell | cell |"
//   [imagen] [imagen name]  an image: embedded data, or a reference by name (the file holds
//                           "[imagen name=...]" and "data=<base64>")
// The control keeps the fields and images in the order they appear in the text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TXTextControl
{
    public enum StreamType { RichTextFormat }
    public enum StringStreamType { RichTextFormat }
    public enum EditMode { Editable, ReadAndSelect }
    public enum ViewMode { PageView }
    public enum RulerBarAlignment { Top, Left }
    public enum TableAddPosition { Before, After }
    public enum ImageSaveMode { SaveAsData }
    public enum ImageInsertionMode { DisplaceText }

    public delegate void TextFieldEventHandler(object sender, TextFieldEventArgs e);

    public class TextFieldEventArgs : EventArgs
    {
        private TextField field;
        public TextFieldEventArgs(TextField field) { this.field = field; }
        public TextField TextField { get { return field; } }
    }

    public class ButtonBar : Control { }
    public class StatusBar : Control { }
    public class RulerBar : Control
    {
        public RulerBarAlignment Alignment { get; set; }
    }

    public class PageMargins
    {
        public double Bottom { get; set; }
        public double Left { get; set; }
        public double Right { get; set; }
        public double Top { get; set; }
    }

    public class InputPosition
    {
        private int position;
        internal Point location;
        public InputPosition(int textPosition) { position = textPosition; }
        public int TextPosition { get { return position; } }
        public Point Location { get { return location; } }
    }

    public class TextField
    {
        internal TextControl owner;
        private string text = "";
        public string Name { get; set; }
        /// <summary>
        /// Deleteable and Editable are only stored here. The user can still edit or delete a
        /// field's mark, which sync then follows, whereas the real control enforces both.
        /// </summary>
        public bool Deleteable { get; set; }
        public bool Editable { get; set; }
        public bool ShowActivated { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                if (owner != null) owner.render();
            }
        }
    }

    public class Image
    {
        public string FileName { get; set; }
        /// <summary>A reference to data ("Source@Column") that fills the image.</summary>
        public string Name { get; set; }
        public byte[] Data { get; set; }
        public bool Sizeable { get; set; }
        public bool Moveable { get; set; }
        public int HorizontalScaling { get; set; }
        public int VerticalScaling { get; set; }
        public ImageSaveMode SaveMode { get; set; }
    }

    public class TextControl : RichTextBox
    {
        internal List<TextField> fields = new List<TextField>();
        internal List<Image> images = new List<Image>();
        private bool rendering;
        /// <summary>
        /// The margins, like ViewMode, are only stored and change nothing on screen or in print,
        /// unlike the real control, which lays out pages with them.
        /// </summary>
        private PageMargins margins = new PageMargins();

        public event TextFieldEventHandler TextFieldChanged;
        public event TextFieldEventHandler TextFieldDoubleClicked;
        public event EventHandler Zoomed;

        public TextControl()
        {
            this.HideSelection = false;
            this.DetectUrls = false;
            this.TextChanged += (s, e) => sync();
            this.DoubleClick += (s, e) =>
            {
                TextField f = TextFields.GetItem();
                if (f != null && TextFieldDoubleClicked != null) TextFieldDoubleClicked(this, new TextFieldEventArgs(f));
            };
        }

        public bool AllowDrag { get; set; }
        public PageMargins PageMargins { get { return margins; } }
        public ViewMode ViewMode { get; set; }
        /// <summary>
        /// The bars are only stored and never connected to the control, whereas the real control
        /// drives a bar assigned here.
        /// </summary>
        public ButtonBar ButtonBar { get; set; }
        public RulerBar RulerBar { get; set; }
        public RulerBar VerticalRulerBar { get; set; }
        public StatusBar StatusBar { get; set; }
        public EditMode EditMode { get { return ReadOnly ? EditMode.ReadAndSelect : EditMode.Editable; } set { ReadOnly = value != EditMode.Editable; } }

        public TextFieldCollection TextFields { get { return new TextFieldCollection(this); } }
        public TableCollection Tables { get { return new TableCollection(this); } }
        public ImageCollection Images { get { return new ImageCollection(this); } }

        private int zoom = 100;
        private Font unzoomed;

        /// <summary>The zoom in percent, shown by scaling the font (Mono's RichTextBox ignores its own zoom).</summary>
        public new int ZoomFactor
        {
            get { return zoom; }
            set
            {
                if (unzoomed == null) unzoomed = Font;
                Font = new Font(unzoomed.FontFamily, unzoomed.Size * value / 100f, unzoomed.Style);
                zoom = value;
                if (Zoomed != null) Zoomed(this, EventArgs.Empty);
            }
        }

        public InputPosition InputPosition
        {
            get
            {
                InputPosition p = new InputPosition(SelectionStart);
                p.location = GetPositionFromCharIndex(SelectionStart);
                return p;
            }
            set { SelectionStart = Math.Max(0, Math.Min(value.TextPosition, TextLength)); SelectionLength = 0; }
        }

        /// <summary>
        /// The stream type is ignored and the file is read as UTF-8 text in this control's own
        /// format; the real control reads RTF here.
        /// </summary>
        public void Load(string path, StreamType type)
        {
            Load(File.ReadAllText(path, Encoding.UTF8), StringStreamType.RichTextFormat);
        }

        private static readonly Regex item = new Regex(@"«([^«»|]*)(\|([^«»]*))?»|\[imagen( name=([^\]\s]*))?( data=([^\]\s]*))?\]");

        /// <summary>Loads a document given in the control's format.</summary>
        public void Load(string document, StringStreamType type)
        {
            document = document.Replace("\r\n", "\n");
            fields.Clear();
            images.Clear();
            foreach (Match m in item.Matches(document))
            {
                if (m.Value.StartsWith("«"))
                {
                    TextField f = new TextField();
                    f.Name = m.Groups[1].Value;
                    f.Text = m.Groups[2].Success ? m.Groups[3].Value : f.Name;
                    fields.Add(f);
                }
                else
                {
                    Image i = new Image();
                    if (m.Groups[5].Success) i.Name = m.Groups[5].Value;
                    if (m.Groups[7].Success) i.Data = Convert.FromBase64String(m.Groups[7].Value);
                    images.Add(i);
                }
            }
            rendering = true;
            Text = document;
            rendering = false;
            foreach (TextField f in fields) f.owner = this;
            render();
        }

        /// <summary>
        /// The file is written as UTF-8 text in this control's own format rather than RTF, whatever
        /// the stream type.
        /// </summary>
        public void Save(string path, StreamType type)
        {
            File.WriteAllText(path, document(), Encoding.UTF8);
        }

        /// <summary>The document in the control's format.</summary>
        private string document()
        {
            int f = 0, i = 0;
            return shown.Replace(Text, m =>
            {
                if (m.Value.StartsWith("«"))
                {
                    TextField t = fields[f++];
                    return "«" + t.Name + (t.Text == t.Name ? "" : "|" + t.Text) + "»";
                }
                Image img = images[i++];
                return "[imagen" + (img.Name != null ? " name=" + img.Name : "") + (img.Data != null ? " data=" + Convert.ToBase64String(img.Data) : "") + "]";
            });
        }

        private static readonly Regex shown = new Regex(@"«[^«»]*»|\[imagen[^\]]*\]");

        /// <summary>Shows the fields' and images' texts in place of the ones in the text.</summary>
        internal void render()
        {
            int f = 0, i = 0;
            string text = shown.Replace(Text, m =>
            {
                if (m.Value.StartsWith("«")) return f < fields.Count ? "«" + fields[f++].Text + "»" : m.Value;
                if (i >= images.Count) return m.Value;
                Image img = images[i++];
                return img.Name != null ? "[imagen " + img.Name + "]" : "[imagen]";
            });
            if (text == Text) return;
            int caret = SelectionStart;
            rendering = true;
            Text = text;
            rendering = false;
            SelectionStart = Math.Min(caret, TextLength);
        }

        /// <summary>
        /// Follows the user's typing: a field whose text was changed takes the new text, and a
        /// field or image whose mark was deleted leaves the document.
        /// </summary>
        internal void sync()
        {
            if (rendering) return;
            List<string> marks = new List<string>();
            int imageMarks = 0;
            foreach (Match m in shown.Matches(Text))
                if (m.Value.StartsWith("«")) marks.Add(m.Value.Substring(1, m.Value.Length - 2)); else imageMarks++;
            List<TextField> kept = new List<TextField>();
            int f = 0;
            for (int k = 0; k < marks.Count && f < fields.Count; k++)
            {
                // A field is taken as deleted when more fields than marks remain and its text is
                // not this mark's.
                while (fields.Count - f > marks.Count - k && fields[f].Text != marks[k]) fields[f++].owner = null;
                TextField field = fields[f++];
                kept.Add(field);
                if (marks[k] == field.Text) continue;
                field.owner = null;
                field.Text = marks[k];
                field.owner = this;
                if (TextFieldChanged != null) TextFieldChanged(this, new TextFieldEventArgs(field));
            }
            fields = kept;
            if (imageMarks < images.Count) images.RemoveRange(imageMarks, images.Count - imageMarks);
        }

        /// <summary>Inserts text at the caret and returns the position where it starts.</summary>
        internal int insert(string text)
        {
            int at = SelectionStart;
            rendering = true;
            Text = Text.Insert(at, text);
            rendering = false;
            SelectionStart = at + text.Length;
            return at;
        }

        internal int marksBefore(int position, string kind)
        {
            int n = 0;
            foreach (Match m in shown.Matches(Text))
                if (m.Index < position && m.Value.StartsWith(kind)) n++;
            return n;
        }

        internal Match markAt(int position, string kind)
        {
            foreach (Match m in shown.Matches(Text))
                if (m.Value.StartsWith(kind) && position > m.Index && position < m.Index + m.Length) return m;
            return null;
        }

        internal void replace(int start, int length, string text)
        {
            int caret = SelectionStart;
            rendering = true;
            Text = Text.Remove(start, length).Insert(start, text);
            rendering = false;
            SelectionStart = Math.Min(caret, TextLength);
            sync();
        }

        /// <summary>
        /// The plain text is drawn onto a single page and no further page is requested, so text
        /// that does not fit is cut off. The real control prints the formatted document page by
        /// page.
        /// </summary>
        public void Print(string documentName)
        {
            using (System.Drawing.Printing.PrintDocument doc = new System.Drawing.Printing.PrintDocument())
            {
                doc.DocumentName = documentName;
                doc.PrintPage += (s, e) => e.Graphics.DrawString(Text, Font, Brushes.Black, e.MarginBounds);
                doc.Print();
            }
        }

        /// <summary>
        /// These dialogs do nothing in this stub; the real control opens its style, table and
        /// section formatting dialog boxes.
        /// </summary>
        public void FormattingStylesDialog() { }
        public void TableFormatDialog() { }
        public void SectionFormatDialog(int page) { }
    }

    public class TextFieldCollection : IEnumerable
    {
        private TextControl tc;
        internal TextFieldCollection(TextControl tc) { this.tc = tc; }

        public IEnumerator GetEnumerator() { return new List<TextField>(tc.fields).GetEnumerator(); }

        /// <summary>The field at the caret, or null.</summary>
        public TextField GetItem()
        {
            Match m = tc.markAt(tc.SelectionStart, "«");
            return m == null ? null : tc.fields[tc.marksBefore(m.Index, "«")];
        }

        public void Add(TextField field)
        {
            int at = tc.insert("«" + field.Text + "»");
            tc.fields.Insert(tc.marksBefore(at, "«"), field);
            field.owner = tc;
        }

        public void Remove(TextField field)
        {
            int k = tc.fields.IndexOf(field);
            if (k < 0) return;
            int n = 0;
            foreach (Match m in Regex.Matches(tc.Text, "«[^«»]*»"))
                if (n++ == k) { tc.fields.RemoveAt(k); field.owner = null; tc.replace(m.Index, m.Length, ""); return; }
        }
    }

    public class ImageCollection
    {
        private TextControl tc;
        internal ImageCollection(TextControl tc) { this.tc = tc; }

        /// <summary>Inserts the image at the caret; a file name given is read into the document.</summary>
        public void Add(Image image, Point location, ImageInsertionMode mode)
        {
            if (image.Data == null && image.FileName != null) image.Data = File.ReadAllBytes(image.FileName);
            int at = tc.insert(image.Name != null ? "[imagen " + image.Name + "]" : "[imagen]");
            tc.images.Insert(tc.marksBefore(at, "[imagen"), image);
        }
    }
}
