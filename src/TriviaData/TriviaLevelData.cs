/*
 * Plain settable data for one trivia level: titles, a list of questions, and each question's
 * answers with their points. QuestionCount and TotalPoints are computed from Questions on every
 * read.
 */
using System.Collections.Generic;
using System.Linq;

namespace TriviaData
{
    public class TriviaLevelData
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string LongTitle { get; set; }
        public List<TriviaQuestionData> Questions { get; set; }

        public int QuestionCount
        {
            get { return Questions.Count; }
        }

        /// <summary>
        /// What a perfect run scores: the best answer of every question.
        /// </summary>
        public int TotalPoints
        {
            // Example: answers worth {-12, 12}, {8, 12} and {8, 12} give 12 + 12 + 12 = 36. A
            // question with no answers makes Max throw.
            get { return Questions.Sum(q => q.PossibleAnswers.Max(a => a.Points)); }
        }
    }

    public class TriviaQuestionData
    {
        public string QuestionText { get; set; }
        public TriviaAnswerData[] PossibleAnswers { get; set; }
    }

    public class TriviaAnswerData
    {
        public string AnswerText { get; set; }
        public int Points { get; set; }
    }
}
