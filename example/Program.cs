/*
 * Loads the question suite named by the first argument, plays each "x,y" argument as a click on
 * its first question while printing the region hit and all light flags, then saves the drawn board
 * as a PNG at the second path. Init, CreateTile and Draw are called in the same order the tests
 * use.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Symedor.LightsOutPlus.Core {
    /// <summary>
    /// A caller's part: loads a suite, plays the clicks given on its first question and saves the board.
    /// </summary>
    public static class Program {
        public static int Main(string[] args) {
            if (args.Length < 2) {
                Console.Error.WriteLine("usage: Example.exe <questions.xml> <board.png> [x,y ...]");
                return 1;
            }

            var suite = new QuestionSuite();
            suite.Load(args[0]);
            Console.WriteLine("questions: {0}", suite.Questions.Count);

            var model = new GameModel();
            model.Completed += (sender, e) => Console.WriteLine("completed");
            model.Init(suite.Questions[0]);
            model.CreateTile();

            for (var i = 2; i < args.Length; ++i) {
                // A click without a comma leaves xy with one element, so xy[1] throws, and a
                // non-number makes int.Parse throw.
                var xy = args[i].Split(',');
                var index = model.GetIndex(int.Parse(xy[0]), int.Parse(xy[1]));
                model.Toggle(index);
                var flags = Array.ConvertAll(model.PanelStateFlags, flag => flag ? "1" : "0");
                Console.WriteLine("{0}: region {1}, flags {2}", args[i], index, string.Join(",", flags));
            }

            using (var bitmap = new Bitmap(model.Width, model.Height)) {
                using (var g = Graphics.FromImage(bitmap)) {
                    model.Draw(g, 0, 0);
                }
                bitmap.Save(args[1], ImageFormat.Png);
            }
            return 0;
        }
    }
}
