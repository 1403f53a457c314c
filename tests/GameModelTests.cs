/*
 * Checks GameModel on small boards where each mother point seeds one region, as the expected flags
 * show. Init lights every region except the off indexes, and GetIndex picks a point's nearest
 * seed. Toggle flips a region together with the regions touching it and raises PanelToggled and
 * Completed. Draw, called after CreateTile, paints lit regions in the fore colour and dark ones in
 * the back colour, checked pixel by pixel.
 */
using System.Drawing;
using Xunit;

namespace Symedor.LightsOutPlus.Core {
    public class GameModelTests {
        /// <summary>
        /// These match the default colours QuestionSuiteTests expects on a loaded question, and the
        /// drawing tests expect a Question built in code to carry them too.
        /// </summary>
        private static readonly Color s_foreColor = Color.FromArgb(0xCC, 0xCC, 0xCC);
        private static readonly Color s_backColor = Color.FromArgb(0x33, 0x33, 0x33);

        private static Question CreateQuestion(int width, int height, int[] offIndexes, params Point[] motherPoints) {
            return new Question { Width = width, Height = height, MotherPoints = motherPoints, OffIndexes = offIndexes };
        }

        // Three regions in a row: 0 borders 1, 1 borders 2, 0 and 2 do not meet.
        private static Question CreateRowQuestion(params int[] offIndexes) {
            return CreateQuestion(30, 10, offIndexes, new Point(5, 5), new Point(15, 5), new Point(25, 5));
        }

        private static Bitmap DrawBoard(GameModel model, int width, int height, int x, int y) {
            // A new Bitmap starts fully transparent, so pixels the board leaves uncovered read
            // back as 0. The caller disposes the result.
            var bitmap = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bitmap)) {
                model.Draw(g, x, y);
            }
            return bitmap;
        }

        [Fact]
        public void InitLightsEveryRegionButTheOffIndexes() {
            var model = new GameModel();
            var toggled = 0;
            model.PanelToggled += (sender, e) => ++toggled;

            model.Init(CreateRowQuestion(1));

            Assert.Equal(new[] { true, false, true }, model.PanelStateFlags);
            // Init raises PanelToggled once for the whole board, not once per region.
            Assert.Equal(1, toggled);
            Assert.False(model.Complete);
        }

        [Fact]
        public void GetIndexGivesTheNearestSeedAndTheLaterSeedOnATie() {
            var model = new GameModel();
            model.Init(CreateQuestion(20, 10, new int[0], new Point(5, 5), new Point(15, 5)));

            // In squared distances, (2,9) is 25 from seed 0 and 185 from seed 1, and (11,0) is 61
            // against 41. (10,5) is 25 from both, and the tie goes to seed 1.
            Assert.Equal(0, model.GetIndex(2, 9));
            Assert.Equal(1, model.GetIndex(new Point(11, 0)));
            Assert.Equal(1, model.GetIndex(10, 5));
        }

        [Fact]
        public void ToggleFlipsTheRegionAndItsNeighbours() {
            var model = new GameModel();
            var toggled = 0;
            var completed = 0;
            model.PanelToggled += (sender, e) => ++toggled;
            model.Completed += (sender, e) => ++completed;
            // Off indexes 0 and 1 start the flags at false, false, true. Each toggle also flips
            // region 1, because it borders the toggled region.
            model.Init(CreateRowQuestion(0, 1));

            model.Toggle(2);
            Assert.Equal(new[] { false, true, false }, model.PanelStateFlags);
            model.Toggle(25, 5);
            Assert.Equal(new[] { false, false, true }, model.PanelStateFlags);
            Assert.Equal(0, completed);
            model.Toggle(new Point(2, 2));
            Assert.True(model.Complete);
            Assert.Equal(1, completed);
            Assert.Equal(4, toggled);

            // With events off, toggling region 1 twice flips all three regions twice. This leaves
            // the board complete and the counters at one event from Init plus one per earlier
            // toggle.
            model.FireEventEnabled = false;
            model.Toggle(1);
            model.Toggle(1);
            Assert.True(model.Complete);
            Assert.Equal(4, toggled);
            Assert.Equal(1, completed);

            // PanelStateFlags hands out a copy, so writing to it leaves the model unchanged.
            var flags = model.PanelStateFlags;
            flags[0] = false;
            Assert.Equal(new[] { true, true, true }, model.PanelStateFlags);
        }

        [Fact]
        public void ToggleFlipsARegionMetOnlyAlongRowZero() {
            var model = new GameModel();
            // Region 2 is row 0 only, since every lower cell is nearer (1,1). Along row 0, (5,0)
            // is 16 from seed 2 against 25 from seed 0, while (6,0) is 25 against 18. The two
            // regions meet side by side there, so toggling 2 flips 0 too.
            model.Init(CreateQuestion(12, 12, new int[0], new Point(9, 3), new Point(1, 1), new Point(1, 0)));

            model.Toggle(2);

            Assert.Equal(new[] { false, false, false }, model.PanelStateFlags);
        }

        [Fact]
        public void DrawPaintsLitAndDarkRegionsShifted() {
            var model = new GameModel();
            model.Init(CreateQuestion(20, 10, new[] { 1 }, new Point(5, 5), new Point(15, 5)));
            model.CreateTile();

            // At offset (3,4), board pixel (0,0) lands on bitmap pixel (3,4). Board column 10 is
            // dark because the tie at x = 10 goes to region 1.
            using (var bitmap = DrawBoard(model, 23, 14, 3, 4)) {
                Assert.Equal(0, bitmap.GetPixel(2, 4).ToArgb());
                Assert.Equal(s_foreColor.ToArgb(), bitmap.GetPixel(3, 4).ToArgb());
                Assert.Equal(s_foreColor.ToArgb(), bitmap.GetPixel(12, 13).ToArgb());
                Assert.Equal(s_backColor.ToArgb(), bitmap.GetPixel(13, 4).ToArgb());
                Assert.Equal(s_backColor.ToArgb(), bitmap.GetPixel(22, 13).ToArgb());
            }
        }

        [Fact]
        public void DrawShowsTheCentredPictureOnlyInLitRegions() {
            var question = CreateQuestion(20, 10, new[] { 1 }, new Point(5, 5), new Point(15, 5));
            question.ForeBitmap = new Bitmap(10, 10);
            using (var g = Graphics.FromImage(question.ForeBitmap)) {
                g.Clear(Color.Red);
            }
            var model = new GameModel();
            model.Init(question);
            model.CreateTile();

            // The 10-wide picture centred on the 20-wide board covers x 5 to 14, but it shows only
            // in lit region 0. At (10,5) the back colour is kept.
            using (var bitmap = DrawBoard(model, 20, 10, 0, 0)) {
                Assert.Equal(s_foreColor.ToArgb(), bitmap.GetPixel(4, 5).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(9, 0).ToArgb());
                Assert.Equal(s_backColor.ToArgb(), bitmap.GetPixel(10, 5).ToArgb());
            }
        }

        [Fact]
        public void DrawPaintsARegionOnePixelWide() {
            var model = new GameModel();
            model.Init(CreateQuestion(30, 20, new int[0], new Point(10, 10), new Point(11, 10), new Point(12, 10)));
            model.CreateTile();

            // Every cell in column 11 is nearer seed (11,10) than either side seed, so region 1 is
            // one pixel wide through all 20 rows.
            using (var bitmap = DrawBoard(model, 30, 20, 0, 0)) {
                for (var y = 0; y < 20; ++y) Assert.Equal(s_foreColor.ToArgb(), bitmap.GetPixel(11, y).ToArgb());
            }
        }
    }
}
