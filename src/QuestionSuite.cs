/*
 * Holds a list of questions and fills it from an XML file with the layout shown in Load. Each
 * question gets its size, mother points and off indexes, while images stay null and colours keep
 * the Question defaults. A failed load leaves the suite empty and rethrows.
 */
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace Symedor.LightsOutPlus.Core {
    public class QuestionSuite: IQuestionSuite {
        public IList<IQuestion> Questions { get; set; }

        public QuestionSuite() {
            this.Clear();
        }

        /// <summary>
        /// Disposes the bitmaps held by the current questions before swapping in an empty list; the
        /// constructor calls it so the suite starts empty.
        /// </summary>
        public void Clear() {
            if (this.Questions != null) {
                foreach (var q in this.Questions) {
                    if (q.ForeBitmap != null) q.ForeBitmap.Dispose();
                    if (q.BackBitmap != null) q.BackBitmap.Dispose();
                }
            }
            this.Questions = new List<IQuestion>();
        }
        public void Load(string path) {
            try {
                /*
                <questions>
                    <question>
                        <width>320</width>
                        <height>320</height>
                        <motherPoints>
                            <point>
                                <x>84</x>
                                <y>76</y>
                            </point>
                            ...
                        </motherPoints>
                        <offIndexes>
                            <offIndex>0</offIndex>
                            ...
                        </offIndexes>
                    </question>
                    ...
                </questions>
                */

                // parse XML
                var doc = new XmlDocument();
                // With no resolver, loading does not fetch external resources such as DTDs or
                // entities.
                doc.XmlResolver = null;
                doc.Load(path);
                this.Questions = new List<IQuestion>();
                foreach (XmlNode questionNode in doc.SelectNodes("/questions/question")) {
                    var question = new Question();
                    // The question is listed before its fields are parsed, so a failure partway
                    // through leaves it half filled until the catch clears the list.
                    this.Questions.Add(question);

                    question.Width = int.Parse(questionNode.SelectSingleNode("width").InnerText);
                    question.Height = int.Parse(questionNode.SelectSingleNode("height").InnerText);

                    question.MotherPoints = new List<Point>();
                    foreach (XmlNode n in questionNode.SelectNodes("motherPoints/point")) {
                        var mp = default(Point);
                        mp.X = int.Parse(n.SelectSingleNode("x").InnerText);
                        mp.Y = int.Parse(n.SelectSingleNode("y").InnerText);
                        question.MotherPoints.Add(mp);
                    }

                    question.OffIndexes = new List<int>();
                    foreach (XmlNode n in questionNode.SelectNodes("offIndexes/offIndex")) {
                        question.OffIndexes.Add(int.Parse(n.InnerText));
                    }
                }
            } catch {
                // Any failure ends up here, such as a missing file, a missing child element or
                // non-numeric text. Clearing drops the partly built list before the exception is
                // passed on.
                this.Clear();
                throw;
            }
        }
    }
}
