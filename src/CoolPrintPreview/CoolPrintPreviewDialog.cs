using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CoolPrintPreview
{
    /// <summary>
    /// Print preview dialog. Renders the pages of Document when shown and lets the user pick a
    /// zoom. "Print" closes with DialogResult.OK, "Close" with DialogResult.Cancel; printing
    /// itself is left to the caller.
    /// </summary>
    class CoolPrintPreviewDialog : Form
    {
        // Gap in pixels around and between the pages.
        private const int pageGap = 10;
        // Picker texts, indexed by ZoomMode. Custom has no entry.
        private static readonly string[] zoomTexts = { "Actual size", "Full page", "Page width", "Two pages" };

        private PageImageList pages = new PageImageList();
        // Size of the first page in hundredths of an inch, used for all pages.
        private Size pageSize = new Size(850, 1100);
        private ZoomMode zoomMode = ZoomMode.FullPage;
        // Screen pixels per hundredth of an inch of paper.
        private float zoom = 1;
        // Pages per row: two for TwoPages, else one.
        private int columns = 1;

        public CoolPrintPreviewDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Document to preview.
        /// </summary>
        public PrintDocument Document { get; set; }

        /// <summary>
        /// How the pages are fitted into the view. Setting it repaints the view.
        /// </summary>
        public ZoomMode ZoomMode
        {
            get
            {
                return this.zoomMode;
            }
            set
            {
                this.zoomMode = value;
                int index = value == ZoomMode.Custom ? -1 : (int)value;
                if (this.zoomComboBox.SelectedIndex != index)
                {
                    this.zoomComboBox.SelectedIndex = index;
                }
                this.updateZoom();
            }
        }

        /// <summary>
        /// Renders the document through a PreviewPrintController into page images.
        /// </summary>
        private void CoolPrintPreviewDialog_Load(object sender, EventArgs e)
        {
            if (this.Document != null)
            {
                PrintController oldController = this.Document.PrintController;
                PagePreviewController previewController = new PagePreviewController();
                this.Document.PrintController = previewController;
                try
                {
                    this.Document.Print();
                }
                finally
                {
                    this.Document.PrintController = oldController;
                }

                foreach (Image page in previewController.Pages)
                {
                    if (this.pages.Count == 0)
                    {
                        this.pageSize = page.Size;
                    }
                    this.pages.Add(page);
                }
            }

            this.ZoomMode = this.zoomMode;
        }

        private void CoolPrintPreviewDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (Image page in this.pages)
            {
                page.Dispose();
            }
            this.pages.Clear();
        }

        /// <summary>
        /// Computes the zoom for the current mode and the scrollable size of the view.
        /// </summary>
        private void updateZoom()
        {
            // Before the handle exists (ZoomMode set before ShowDialog) the mode is only stored.
            // Load applies it.
            if (!this.IsHandleCreated)
            {
                return;
            }

            // Room is kept for a vertical scroll bar, so fitting the width never makes one appear.
            float width = this.pageView.Width - SystemInformation.VerticalScrollBarWidth - pageGap;
            float height = this.pageView.Height - 2 * pageGap;
            this.columns = this.zoomMode == ZoomMode.TwoPages ? 2 : 1;

            switch (this.zoomMode)
            {
                case ZoomMode.ActualSize:
                    using (Graphics g = this.pageView.CreateGraphics())
                    {
                        this.zoom = g.DpiX / 100;
                    }
                    break;
                case ZoomMode.PageWidth:
                    this.zoom = (width - pageGap) / this.pageSize.Width;
                    break;
                case ZoomMode.FullPage:
                case ZoomMode.TwoPages:
                    this.zoom = Math.Min(
                        (width / this.columns - pageGap) / this.pageSize.Width,
                        height / this.pageSize.Height);
                    break;
            }
            this.zoom = Math.Max(this.zoom, 0.01f);

            this.pageView.AutoScrollMinSize = this.contentSize();
            this.pageView.Invalidate();
        }

        /// <summary>
        /// Size in pixels of all pages laid out in rows, with gaps.
        /// </summary>
        private Size contentSize()
        {
            int rows = Math.Max(1, (this.pages.Count + this.columns - 1) / this.columns);
            Size page = this.pagePixels();
            return new Size(this.columns * (page.Width + pageGap) + pageGap, rows * (page.Height + pageGap) + pageGap);
        }

        private Size pagePixels()
        {
            return new Size((int)(this.pageSize.Width * this.zoom), (int)(this.pageSize.Height * this.zoom));
        }

        /// <summary>
        /// Draws the pages, centered when they are smaller than the view.
        /// </summary>
        private void pageView_Paint(object sender, PaintEventArgs e)
        {
            // DisplayRectangle is the scrolled content area, at least as large as the view. (On
            // Mono ClientSize still includes the scroll bars.)
            Size content = this.contentSize();
            Rectangle display = this.pageView.DisplayRectangle;
            int x0 = display.X + (display.Width - content.Width) / 2;
            int y0 = display.Y + (display.Height - content.Height) / 2;
            Size page = this.pagePixels();

            for (int i = 0; i < this.pages.Count; i++)
            {
                Rectangle rect = new Rectangle(
                    x0 + pageGap + (i % this.columns) * (page.Width + pageGap),
                    y0 + pageGap + (i / this.columns) * (page.Height + pageGap),
                    page.Width, page.Height);
                e.Graphics.FillRectangle(Brushes.DimGray, rect.X + 3, rect.Y + 3, rect.Width, rect.Height);
                e.Graphics.FillRectangle(Brushes.White, rect);
                e.Graphics.DrawImage(this.pages[i], rect);
                e.Graphics.DrawRectangle(Pens.Black, rect);
            }
        }

        private void pageView_Resize(object sender, EventArgs e)
        {
            this.updateZoom();
        }

        private void pageView_Scroll(object sender, ScrollEventArgs e)
        {
            this.pageView.Invalidate();
        }

        private void zoomComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.zoomComboBox.SelectedIndex >= 0)
            {
                this.ZoomMode = (ZoomMode)this.zoomComboBox.SelectedIndex;
            }
        }

        private void printButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Renders each page into an image of the page's size in hundredths of an inch, turned for
        /// a landscape page (Mono's preview keeps the paper's portrait size there).
        /// </summary>
        private class PagePreviewController : PreviewPrintController
        {
            public PageImageList Pages = new PageImageList();
            private Graphics graphics;

            public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
            {
                PaperSize paper = e.PageSettings.PaperSize;
                Bitmap page = e.PageSettings.Landscape ? new Bitmap(paper.Height, paper.Width) : new Bitmap(paper.Width, paper.Height);
                this.Pages.Add(page);
                this.graphics = Graphics.FromImage(page);
                this.graphics.Clear(Color.White);
                return this.graphics;
            }

            public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
            {
                this.graphics.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.toolPanel = new System.Windows.Forms.Panel();
            this.zoomComboBox = new System.Windows.Forms.ComboBox();
            this.printButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.pageView = new System.Windows.Forms.Panel();
            this.toolPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolPanel
            // 
            this.toolPanel.Controls.Add(this.zoomComboBox);
            this.toolPanel.Controls.Add(this.printButton);
            this.toolPanel.Controls.Add(this.closeButton);
            this.toolPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolPanel.Size = new System.Drawing.Size(800, 36);
            // 
            // zoomComboBox
            // 
            this.zoomComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zoomComboBox.Items.AddRange(zoomTexts);
            this.zoomComboBox.Location = new System.Drawing.Point(8, 7);
            this.zoomComboBox.Size = new System.Drawing.Size(140, 21);
            this.zoomComboBox.TabIndex = 0;
            this.zoomComboBox.SelectedIndexChanged += new System.EventHandler(this.zoomComboBox_SelectedIndexChanged);
            // 
            // printButton
            // 
            this.printButton.Location = new System.Drawing.Point(160, 6);
            this.printButton.Size = new System.Drawing.Size(75, 23);
            this.printButton.TabIndex = 1;
            this.printButton.Text = "Print";
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(241, 6);
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // pageView
            // 
            this.pageView.AutoScroll = true;
            this.pageView.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pageView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageView.TabIndex = 3;
            this.pageView.Paint += new System.Windows.Forms.PaintEventHandler(this.pageView_Paint);
            this.pageView.Resize += new System.EventHandler(this.pageView_Resize);
            this.pageView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.pageView_Scroll);
            // 
            // CoolPrintPreviewDialog
            // 
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.pageView);
            this.Controls.Add(this.toolPanel);
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Print Preview";
            this.Load += new System.EventHandler(this.CoolPrintPreviewDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CoolPrintPreviewDialog_FormClosed);
            this.toolPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel toolPanel;
        private System.Windows.Forms.ComboBox zoomComboBox;
        private System.Windows.Forms.Button printButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Panel pageView;
    }
}
