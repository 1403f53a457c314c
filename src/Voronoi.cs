/*
 * Splits a Width by Height pixel area into Voronoi regions, one per mother point, by giving each
 * pixel to its nearest point. Calculate must run after those three inputs are set. It fills the
 * per-pixel index array that GetIndex reads, then derives from that array each region's bounding
 * rectangle and the regions it borders. Points outside the area may own no pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Symedor.LightsOutPlus.Core {
    internal class Voronoi {
        public IList<Point> MotherPoints { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// For each region, the regions that share a pixel edge with it; the lists are kept
        /// symmetric and free of duplicates.
        /// </summary>
        public IList<ICollection<int>> AdjoiningIndexes { get; private set; }
        /// <summary>
        /// For each region, the smallest rectangle holding all its pixels, or an empty rectangle
        /// when it owns none.
        /// </summary>
        public IList<Rectangle> AreaBounds { get; private set; }

        /// <summary>
        /// Region index of every pixel, or -1 when there are no mother points; GetIndex reads it
        /// directly, so coordinates outside Width by Height throw.
        /// </summary>
        private int[,] m_indexArray; // [x, y]

        public int GetIndex(Point p) { return this.GetIndex(p.X, p.Y); }
        public int GetIndex(int x, int y) { return m_indexArray[x, y]; }

        public void Calculate() {
            var boundLeftArray = new int[MotherPoints.Count];
            var boundUpArray = new int[MotherPoints.Count];
            var boundRightArray = new int[MotherPoints.Count];
            var boundBottomArray = new int[MotherPoints.Count];
            // Left and up start past the far edge, and right and bottom start at 0, so the min/max
            // updates below shrink them onto the region. For example, pixels with x from 10 to 19
            // give left 10, right 19 and width 10.
            for (var i = 0; i < MotherPoints.Count; ++i) {
                boundLeftArray[i] = Width;
                boundUpArray[i] = Height;
            }

            this.m_indexArray = new int[Width, Height];

            for (var x = 0; x < Width; ++x) {
                for (var y = 0; y < Height; ++y) {
                    int minLenSquare = int.MaxValue;
                    int minLenIndex = -1;
                    // Brute-force nearest point by squared distance, costing Width × Height ×
                    // point-count steps.
                    for (int i = 0; i < MotherPoints.Count; ++i) {
                        var p0 = MotherPoints[i];
                        var deltaX = p0.X - x;
                        var deltaY = p0.Y - y;
                        var lenSquare = deltaX * deltaX + deltaY * deltaY;
                        // The >= lets a later point win ties, so a pixel equidistant from points 0
                        // and 1 goes to region 1.
                        if (minLenSquare >= lenSquare) {
                            minLenSquare = lenSquare;
                            minLenIndex = i;
                        }
                    }
                    this.m_indexArray[x, y] = minLenIndex;
                    if (minLenIndex >= 0) {
                        if (boundLeftArray[minLenIndex] > x) boundLeftArray[minLenIndex] = x;
                        if (boundUpArray[minLenIndex] > y) boundUpArray[minLenIndex] = y;
                        if (boundRightArray[minLenIndex] < x) boundRightArray[minLenIndex] = x;
                        if (boundBottomArray[minLenIndex] < y) boundBottomArray[minLenIndex] = y;
                    }
                }
            }

            this.AreaBounds = new List<Rectangle>();
            for (int i = 0; i < MotherPoints.Count; ++i) {
                // A region owning no pixels keeps left > right and gets an empty rectangle, so no
                // tile is made for it; one pixel wide or tall still gets its bounds.
                if (boundLeftArray[i] <= boundRightArray[i] && boundUpArray[i] <= boundBottomArray[i]) {
                    this.AreaBounds.Add(new Rectangle(
                        boundLeftArray[i], boundUpArray[i],
                        boundRightArray[i] - boundLeftArray[i] + 1, boundBottomArray[i] - boundUpArray[i] + 1));
                } else {
                    this.AreaBounds.Add(default(Rectangle));
                }
            }

            this.AdjoiningIndexes = new List<ICollection<int>>();
            for (var i = 0; i < MotherPoints.Count; ++i) this.AdjoiningIndexes.Add(new List<int>());
            // Every pixel is compared with its left and upper neighbours; in row 0 and column 0
            // the missing neighbour is clamped to the pixel itself, which never counts.
            for (var x = 0; x < Width; ++x) {
                for (var y = 0; y < Height; ++y) {
                    var index = this.m_indexArray[x, y];
                    var leftIndex = this.m_indexArray[Math.Max(x - 1, 0), y];
                    if (index != leftIndex && !this.AdjoiningIndexes[index].Contains(leftIndex)) {
                        this.AdjoiningIndexes[index].Add(leftIndex);
                        this.AdjoiningIndexes[leftIndex].Add(index);
                    }
                    var upperIndex = this.m_indexArray[x, Math.Max(y - 1, 0)];
                    if (index != upperIndex && !this.AdjoiningIndexes[index].Contains(upperIndex)) {
                        this.AdjoiningIndexes[index].Add(upperIndex);
                        this.AdjoiningIndexes[upperIndex].Add(index);
                    }
                }
            }
        }
    }
}
