/*
 * Plain settable IQuestion that QuestionSuite.Load fills. Colours default to light and dark grey,
 * and Init does nothing, so values are read exactly as set.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Symedor.LightsOutPlus.Core {
	public class Question: IQuestion {
		public IList<Point> MotherPoints { get; set; }
		public IList<int> OffIndexes { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public Bitmap ForeBitmap { get; set; }
		public Bitmap BackBitmap { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }

		public Question() {
			this.ForeColor = Color.FromArgb(0xCC, 0xCC, 0xCC);
			this.BackColor = Color.FromArgb(0x33, 0x33, 0x33);
		}

		public void Init() {
		}
	}
}
