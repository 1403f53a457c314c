/*
 * Tests QuestionSuite.Load by writing XML to a temporary file and loading it by path. A
 * well-formed suite should give its questions in document order. Width, height, mother points and
 * off indexes come through as written, and the default colours apply when none are given. If the
 * second question lacks a width, Load should throw and keep none of the questions, not even the
 * valid first one.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace Symedor.LightsOutPlus.Core {
    public class QuestionSuiteTests {
        private static string WriteXml(string text) {
            // GetTempFileName creates an empty file and returns its path, and the text then
            // overwrites that file.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void LoadReadsEveryQuestion() {
            var suite = new QuestionSuite();
            suite.Load(WriteXml("<questions>" +
                "<question><width>40</width><height>30</height><motherPoints>" +
                "<point><x>5</x><y>6</y></point><point><x>30</x><y>20</y></point></motherPoints>" +
                "<offIndexes><offIndex>1</offIndex></offIndexes></question>" +
                "<question><width>10</width><height>8</height><motherPoints>" +
                "<point><x>2</x><y>3</y></point></motherPoints></question></questions>"));

            Assert.Equal(2, suite.Questions.Count);
            var first = suite.Questions[0];
            Assert.Equal(40, first.Width);
            Assert.Equal(30, first.Height);
            Assert.Equal(new[] { new Point(5, 6), new Point(30, 20) }, first.MotherPoints);
            Assert.Equal(new[] { 1 }, first.OffIndexes);
            Assert.Equal(Color.FromArgb(0xCC, 0xCC, 0xCC), first.ForeColor);
            Assert.Equal(Color.FromArgb(0x33, 0x33, 0x33), first.BackColor);
            var second = suite.Questions[1];
            Assert.Equal(10, second.Width);
            Assert.Equal(8, second.Height);
            Assert.Equal(new[] { new Point(2, 3) }, second.MotherPoints);
            // With no offIndexes element the collection is empty rather than null, since
            // Assert.Empty fails on null.
            Assert.Empty(second.OffIndexes);
        }

        [Fact]
        public void LoadWithoutWidthThrowsAndLeavesNoQuestions() {
            var suite = new QuestionSuite();
            var path = WriteXml("<questions>" +
                "<question><width>10</width><height>8</height><motherPoints/></question>" +
                "<question><height>8</height><motherPoints/></question></questions>");

            Assert.ThrowsAny<Exception>(() => suite.Load(path));
            Assert.Empty(suite.Questions);
        }
    }
}
