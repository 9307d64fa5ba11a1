// Stand-in for the DevComponents DotNetBar control library: style objects, the button bar, the
// button, the expandable panel and the tab control, built on Windows Forms controls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle { VS2005, Office2010 }
    public enum eColorSchemePart { ItemPressedBackground, ItemText, ItemPressedText, BarDockedBorder, PanelBackground2, PanelBackground }
    public enum eBorderType { SingleLine, Rounded }
    public enum eButtonColor { BlueWithBackground }
    public enum eCornerType { Square }
    public enum eStyleBorderType { Solid }

    /// <summary>A colour given directly or by a part of the colour scheme.</summary>
    public class ColorEx
    {
        public Color Color { get; set; }
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    public class ItemStyle
    {
        private readonly ColorEx _backColor1 = new ColorEx();
        private readonly ColorEx _foreColor = new ColorEx();
        public StringAlignment Alignment { get; set; }
        public ColorEx BackColor1 { get { return _backColor1; } }
        public eBorderType Border { get; set; }
        public ColorEx ForeColor { get { return _foreColor; } }
        public int GradientAngle { get; set; }
    }

    public class ElementStyle
    {
        public eCornerType CornerType { get; set; }
        public string Class { get; set; }
        public Color BackColor { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public int BorderTopWidth { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
    }

    /// <summary>An item shown by a bar or a tab control (not a control itself).</summary>
    public class BaseItem
    {
        private string _text;
        internal Control Owner;
        public string Name { get; set; }
        public string Text
        {
            get { return _text; }
            set { _text = value; if (Owner != null) Owner.Invalidate(); }
        }
        public event EventHandler Click;
        internal void RaiseClick() { if (Click != null) Click(this, EventArgs.Empty); }
    }

    public class ButtonItem : BaseItem
    {
        private bool _checked;
        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; if (Owner != null) Owner.Invalidate(); }
        }
    }

    /// <summary>A row of buttons; a checked button is drawn pressed.</summary>
    public class Bar : Control, ISupportInitialize
    {
        private readonly ItemCollection _items;

        public Bar()
        {
            _items = new ItemCollection(this);
            DoubleBuffered = true;
        }

        /// <summary>
        /// AntiAlias and Style are only stored; this stub always paints with system colours, while
        /// the library renders the bar from them.
        /// </summary>
        public bool AntiAlias { get; set; }
        public ItemCollection Items { get { return _items; } }
        public bool Stretch { get; set; }
        public eDotNetBarStyle Style { get; set; }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        private IEnumerable<KeyValuePair<Rectangle, BaseItem>> ItemBounds()
        {
            // Each button is as wide as its text, all together at most as wide as the bar.
            var widths = new List<int>();
            foreach (BaseItem item in _items)
                widths.Add(TextRenderer.MeasureText(item.Text ?? "", Font).Width + 4);
            int total = Math.Max(1, widths.Sum()), x = 0;
            for (int i = 0; i < _items.Count; i++)
            {
                int w = total > Width ? widths[i] * Width / total : widths[i];
                yield return new KeyValuePair<Rectangle, BaseItem>(new Rectangle(x, 0, w - 1, Height - 1), _items[i]);
                x += w;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            foreach (var pair in ItemBounds())
            {
                var button = pair.Value as ButtonItem;
                if (button != null && button.Checked)
                    e.Graphics.FillRectangle(SystemBrushes.ControlDark, pair.Key);
                e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, pair.Key);
                TextRenderer.DrawText(e.Graphics, pair.Value.Text, Font, pair.Key, ForeColor,
                                      TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            foreach (var pair in ItemBounds())
                if (pair.Key.Contains(e.Location)) { pair.Value.RaiseClick(); return; }
        }

        public class ItemCollection : Collection<BaseItem>
        {
            private readonly Control _owner;
            internal ItemCollection(Control owner) { _owner = owner; }
            public void AddRange(BaseItem[] items) { foreach (BaseItem item in items) Add(item); }
            protected override void InsertItem(int index, BaseItem item)
            {
                item.Owner = _owner;
                base.InsertItem(index, item);
                _owner.Invalidate();
            }
        }
    }

    public class ButtonX : Button
    {
        /// <summary>
        /// ColorTable and Style are only stored, so this stub paints as a plain Windows Forms
        /// button, while the library colours the button from them.
        /// </summary>
        public eButtonColor ColorTable { get; set; }
        public eDotNetBarStyle Style { get; set; }
    }

    /// <summary>A panel with a title bar; its controls sit below the title.</summary>
    public class ExpandablePanel : Panel
    {
        /// <summary>
        /// This panel has no expand or collapse and always stays open, unlike the library's panel,
        /// which can fold down to its title bar.
        /// </summary>
        private const int TitleHeight = 26;
        private readonly ItemStyle _style = new ItemStyle();
        private readonly ItemStyle _titleStyle = new ItemStyle();
        private string _titleText;

        /// <summary>
        /// Of all the style settings, this stub paints only TitleStyle.BackColor1.Color, while the
        /// library paints the panel from all of them.
        /// </summary>
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get { return _style; } }
        public ItemStyle TitleStyle { get { return _titleStyle; } }
        public string TitleText
        {
            get { return _titleText; }
            set { _titleText = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var title = new Rectangle(0, 0, Width - 1, TitleHeight);
            Color back = _titleStyle.BackColor1.Color.IsEmpty ? SystemColors.ActiveCaption : _titleStyle.BackColor1.Color;
            using (var brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, title);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            TextRenderer.DrawText(e.Graphics, _titleText, Font, title, SystemColors.ActiveCaptionText,
                                  TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>A tab of the SuperTabControl; its page is the AttachedControl.</summary>
    public class SuperTabItem : BaseItem
    {
        private readonly TabPage _page;
        internal SuperTabItem(TabPage page) { _page = page; }
        internal TabPage Page { get { return _page; } }
        private bool _closeButtonVisible;
        public object Tag { get; set; }
        /// <summary>Shows a close mark at the end of the tab's text; a click on it closes the tab.</summary>
        public bool CloseButtonVisible
        {
            get { return _closeButtonVisible; }
            set { _closeButtonVisible = value; _page.Text = Text + (value ? "   ×" : ""); }
        }
        public int ImageIndex
        {
            get { return _page.ImageIndex; }
            set { _page.ImageIndex = value; }
        }
        public Control AttachedControl { get { return _page; } }
    }

    /// <summary>Tabs with a page each, on a Windows Forms TabControl.</summary>
    public class SuperTabControl : Control
    {
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly List<SuperTabItem> _items = new List<SuperTabItem>();

        public SuperTabControl()
        {
            Controls.Add(_tabs);
            _tabs.MouseClick += TabsMouseClick;
        }

        private void TabsMouseClick(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < _tabs.TabCount; i++)
            {
                Rectangle tab = _tabs.GetTabRect(i);
                SuperTabItem item = _items.Find(t => t.Page == _tabs.TabPages[i]);
                // The close mark is the right end of the tab.
                if (item != null && item.CloseButtonVisible && tab.Contains(e.Location) && e.X >= tab.Right - 20)
                {
                    _items.Remove(item);
                    _tabs.TabPages.Remove(item.Page);
                    item.Page.Dispose();
                    return;
                }
            }
        }

        public IEnumerable<SuperTabItem> Tabs { get { return _items; } }

        public SuperTabItem SelectedTab
        {
            get { return _items.Find(i => i.Page == _tabs.SelectedTab); }
            set { _tabs.SelectedTab = value == null ? null : value.Page; }
        }

        public SuperTabItem CreateTab(string text)
        {
            var page = new TabPage(text);
            var item = new SuperTabItem(page) { Text = text };
            _tabs.TabPages.Add(page);
            _items.Add(item);
            return item;
        }
    }
}
