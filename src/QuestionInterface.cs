/*
 * Read-only views through which GameModel.Init loads a puzzle, calling Init before reading any
 * property; a suite exposes its puzzles as an ordered list.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Symedor.LightsOutPlus.Core {
    public interface IQuestion {
        IList<Point> MotherPoints { get; }
        IList<int> OffIndexes { get; }
        int Width { get; }
        int Height { get; }
        Bitmap ForeBitmap { get; }
        Bitmap BackBitmap { get; }
        Color ForeColor { get; }
        Color BackColor { get; }

        void Init();
    }

    public interface IQuestionSuite {
        IList<IQuestion> Questions { get; }
    }
}
