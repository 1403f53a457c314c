/*
 * Keeps the on/off state of a board split into Voronoi regions and draws it. Init loads a
 * question, has the partition computed and turns on every panel except the listed off indexes.
 * CreateTile then cuts the fore and back images or colours into one tile per region, and Draw
 * paints each region's tile according to its flag. Toggle flips a region and its bordering
 * regions, then raises the events. CreateTile must run after Init and before Draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Symedor.LightsOutPlus.Core {
    public class GameModel {
        public event EventHandler PanelToggled;
        /// <summary>
        /// Raised by Toggle when every panel flag is true after the flips; Init never raises it.
        /// </summary>
        public event EventHandler Completed;

        public Bitmap ForeBitmap { get; set; }
        public Bitmap BackBitmap { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }

        public int Width { get { return this.m_voronoi.Width; } set { this.m_voronoi.Width = value; } }
        public int Height { get { return this.m_voronoi.Height; } set { this.m_voronoi.Height = value; } }
        public IList<Point> MotherPoints {
            get { return this.m_voronoi.MotherPoints; }
            set { this.m_voronoi.MotherPoints = value; }
        }
        /// <summary>
        /// The board counts as solved when all panels show their fore tiles; before Init there is
        /// no flag array, and this also reads true.
        /// </summary>
        public bool Complete {
            get {
                if (this.m_panelStateFlags == null) return true;
                foreach (var flag in this.m_panelStateFlags) {
                    if (!flag) return false;
                }
                return true;
            }
        }
        public bool FireEventEnabled { get; set; }

        public bool[] PanelStateFlags { get { return (bool[])this.m_panelStateFlags.Clone(); } }

        private Bitmap[] m_foreBitmaps;
        private Bitmap[] m_backBitmaps;
        public bool[] m_panelStateFlags;
        private readonly Voronoi m_voronoi = new Voronoi();

        public GameModel() {
            this.FireEventEnabled = true;
            this.ForeColor = Color.FromArgb(0xCC, 0xCC, 0xCC);
            this.BackColor = Color.FromArgb(0x33, 0x33, 0x33);
        }

        /// <summary>
        /// The question's Init runs first so it can prepare the values read next. Size and mother
        /// points must be in place before Calculate, which reads them.
        /// </summary>
        public void Init(IQuestion question) {
            question.Init();

            this.Width = question.Width;
            this.Height = question.Height;
            this.MotherPoints = question.MotherPoints;
            this.ForeBitmap = question.ForeBitmap;
            this.BackBitmap = question.BackBitmap;
            this.ForeColor = question.ForeColor;
            this.BackColor = question.BackColor;

            this.m_voronoi.Calculate();

            // The flag array is sized from the new mother point count, so this has to come after
            // MotherPoints is assigned.
            this.ClearFlag();

            if (question.OffIndexes != null) {
                foreach (var index in question.OffIndexes) {
                    this.m_panelStateFlags[index] = false;
                }
            }

            if (this.FireEventEnabled && this.PanelToggled != null) this.PanelToggled(this, EventArgs.Empty);
        }
        public void ClearFlag() {
            this.m_panelStateFlags = new bool[this.MotherPoints.Count];
            for (var i = 0; i < this.m_panelStateFlags.Length; ++i) this.m_panelStateFlags[i] = true;
        }

        /// <summary>
        /// Builds both tile sets from the current region bounds, so it needs Init first; calling it
        /// again disposes the earlier tiles.
        /// </summary>
        public void CreateTile() {
            this.CreateTile(ref this.m_foreBitmaps, this.ForeBitmap, this.ForeColor);
            this.CreateTile(ref this.m_backBitmaps, this.BackBitmap, this.BackColor);
        }
        private void CreateTile(ref Bitmap[] tileBitmaps, Bitmap sourceBitmap, Color color) {
            // Clear
            if (tileBitmaps != null) {
                foreach (var bitmap in tileBitmaps) {
                    if (bitmap != null) bitmap.Dispose();
                }
                tileBitmaps = null;
            }

            tileBitmaps = new Bitmap[this.MotherPoints.Count];

            // Centres the image on the board. For example, a 200-pixel-wide image on a 320-wide
            // board gets layoutX = (320 - 200) / 2 = 60, and a larger image gets a negative
            // offset.
            var layoutX = sourceBitmap == null ? 0 : (this.Width - sourceBitmap.Width) / 2;
            var layoutY = sourceBitmap == null ? 0 : (this.Height - sourceBitmap.Height) / 2;

            for (var i = 0; i < this.MotherPoints.Count; ++i) {
                var areaRect = this.m_voronoi.AreaBounds[i];
                if (areaRect.Width <= 0 || areaRect.Height <= 0) continue;

                var tileBitmap = new Bitmap(areaRect.Width, areaRect.Height);
                tileBitmaps[i] = tileBitmap;
                using (var tileGraphics = Graphics.FromImage(tileBitmap)) {
                    using (var brush = new SolidBrush(color)) {
                        tileGraphics.FillRectangle(brush, 0, 0, tileBitmap.Width, tileBitmap.Height);
                    }

                    if (sourceBitmap != null) {
                        // Shifting by the region's corner draws only the part of the centred image
                        // under this region; bounds at X 100 with layoutX 60 draw at -40, so tile
                        // column 0 shows image column 40.
                        tileGraphics.DrawImage(sourceBitmap, -areaRect.X + layoutX, -areaRect.Y + layoutY);
                    }
                }
                // The bounding box also holds pixels of neighbouring regions, and making them
                // transparent leaves only this region's shape visible where tiles overlap.
                for (var x = 0; x < areaRect.Width; ++x) {
                    for (var y = 0; y < areaRect.Height; ++y) {
                        if (i != this.m_voronoi.GetIndex(areaRect.X + x, areaRect.Y + y)) tileBitmap.SetPixel(x, y, Color.Transparent);
                    }
                }
            }
        }

        public int GetIndex(Point p) { return this.m_voronoi.GetIndex(p); }
        public int GetIndex(int x, int y) { return this.m_voronoi.GetIndex(x, y); }

        public void Toggle(Point p) { this.Toggle(this.m_voronoi.GetIndex(p)); }
        public void Toggle(int x, int y) { this.Toggle(this.m_voronoi.GetIndex(x, y)); }
        /// <summary>
        /// Events fire only after the panel and all its neighbours have been flipped, so listeners
        /// see the finished state.
        /// </summary>
        public void Toggle(int index) {
            this.m_panelStateFlags[index] = !this.m_panelStateFlags[index];
            foreach (var adjoiningIndex in this.m_voronoi.AdjoiningIndexes[index]) {
                this.m_panelStateFlags[adjoiningIndex] = !this.m_panelStateFlags[adjoiningIndex];
            }
            if (this.FireEventEnabled && this.PanelToggled != null) this.PanelToggled(this, EventArgs.Empty);
            if (this.Complete && this.FireEventEnabled && this.Completed != null) this.Completed(this, EventArgs.Empty);
        }

        /// <summary>
        /// x and y shift the whole board; each tile goes to its region's bounding-box corner, fore
        /// when the flag is true and back otherwise.
        /// </summary>
        public void Draw(Graphics g, int x, int y) {
            for (var i = 0; i < MotherPoints.Count; ++i) {
                var tileBitmap = this.m_panelStateFlags[i] ? this.m_foreBitmaps[i] : this.m_backBitmaps[i];
                if (tileBitmap != null) g.DrawImage(tileBitmap, this.m_voronoi.AreaBounds[i].X + x, this.m_voronoi.AreaBounds[i].Y + y);
            }
        }
    }
}
