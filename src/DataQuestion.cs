/*
 * Plain data holders for the quiz: a question keeps its text and an ordered list of answers, and
 * each answer keeps its position, text and one points array; each Create only calls the
 * constructor.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataQuestion
{
    public string text;
    public List<DataAnswer> arrayAnswers = new List<DataAnswer>();

    public DataQuestion(string text)
    {
        this.text = text;
    }

    public static DataQuestion Create(string text)
    {
        return new DataQuestion(text);
    }
}

public class DataAnswer
{
    public int index;
    public string text;
    /// <summary>
    /// Points this answer adds to each school; PanelQuiz sums element j over the chosen answers and
    /// reads indices 0 to 3.
    /// </summary>
    public int[] schoolPoints;

    public DataAnswer(int index, string text, int[] schoolPoints)
    {
        this.index = index;
        this.text = text;
        this.schoolPoints = schoolPoints;
    }
    public static DataAnswer Create(int index, string text, int[] schoolPoints)
    {
        return new DataAnswer(index, text, schoolPoints);
    }
}
