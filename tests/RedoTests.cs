/*
 * Covers redoing recorded mistakes. SkipAll starts a practice and skips every question, so each
 * one is saved as a mistake. Mistakes reads the errorRecordList of the first entry in
 * Error_<grade>.json, and Answer takes a record's second-to-last '|' field. Each test builds
 * mistakes this way, sends "mistakes" to enter redo mode and starts the redo view. It then checks
 * that a right answer removes a record, a wrong one keeps it, and a skip moves on without scoring.
 */
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static MyCalculationType;

public class RedoTests : AppTest
{
    /// <summary>A practice of count questions, all skipped: each becomes a mistake.</summary>
    static void SkipAll(int grade, MyCalculationType type, int chapter, int count)
    {
        Choose(grade, type, chapter, count);
        Run("click titlePanel SetComputeViewActive");
        for (int i = 0; i < count; i++)
        {
            Run("click numCompute SkipQuestion");
        }
    }

    static string[] Mistakes(int grade)
    {
        JsonElement entries = ReadJson("Error_" + grade + ".json").GetProperty("ErrorJson");
        // An empty ErrorJson array gives an empty result instead of indexing a missing first
        // entry. Only the first entry is ever read.
        return entries.GetArrayLength() == 0 ? new string[0] : Records(entries[0], "errorRecordList");
    }

    static string Answer(string record)
    {
        string[] fields = record.Split('|');
        // For "a|b|c|d" this returns "c".
        return fields[fields.Length - 2];
    }

    [Fact]
    public void Grade2_RightRemovesWrongKeepsSkipMovesOn_EmptyEntryDropped()
    {
        SkipAll(2, VerticalCalculationType, 0, 2);
        string[] stored = Mistakes(2);
        // Three redo questions are requested with only two mistakes stored, so the sequence wraps
        // back to the first mistake, as checked below.
        Run("mistakes", "set topicNum 3", "click titlePanel SetComputeViewActive");
        Assert.True(Active("errorCompute"));
        Assert.Equal(stored[0].Split('|')[0], Text("num_1"));
        Run("click errorCompute SkipQuestion");
        Assert.Equal("2/3", Text("remainNum"));
        Assert.Equal(stored[1].Split('|')[0], Text("num_1"));
        // Appending "1" to the stored answer makes it wrong on purpose.
        Type("errorCompute", Scene.keys_2_error, Answer(stored[1]) + "1");
        Run("click errorCompute ConfirmBtn");
        Assert.False(MarkedRight());
        // The wait lets the delayed move to the next question happen before its text is read.
        Run("wait 0.5");
        Assert.Equal(stored[0].Split('|')[0], Text("num_1"));
        Type("errorCompute", Scene.keys_2_error, Answer(stored[0]));
        Run("click errorCompute ConfirmBtn", "wait 0.5");

        Assert.False(Active("computePanel"));
        Assert.True(Active("overPanel(Clone)"));
        Assert.Equal("错题集修正", Utils.topicTitle);
        Assert.False(Utils.isError);
        Assert.Equal(1, Utils.rightNum);
        Assert.Equal(1, Utils.wrongNum);
        // Only the wrongly answered mistake is left in the file.
        Assert.Equal(new[] { stored[1] }, Mistakes(2));

        // A second redo session, now over the single remaining mistake.
        Run("mistakes", "click titlePanel SetComputeViewActive");
        Type("errorCompute", Scene.keys_2_error, Answer(stored[1]));
        Run("click errorCompute ConfirmBtn", "wait 0.5");
        Assert.Empty(Mistakes(2));
        // The in-memory list is emptied along with the file.
        Assert.Empty(Utils.errorDataList);
    }

    [Fact]
    public void Grade3_FractionMistakeRedoneThroughTheSlots()
    {
        SkipAll(3, VerticalCalculationType, 10, 1);
        // A fraction answer is stored as numerator—denominator. The two parts are typed one after
        // the other to fill the numerator and denominator slots.
        string[] answer = Answer(Mistakes(3)[0]).Split('—');
        Run("mistakes", "click titlePanel SetComputeViewActive");
        Assert.True(Active("fraction"));
        Type("errorCompute", Scene.keys_3_error, answer[0] + answer[1]);
        Run("click errorCompute ConfirmBtn");
        Assert.True(MarkedRight());
        Run("wait 0.5");
        Assert.Empty(Mistakes(3));
        // The redone answer is recorded as the numerator, a newline, '—', a newline and the
        // denominator.
        Assert.Equal(answer[0] + "\n—\n" + answer[1], Utils.topicList[0].Split('|')[1]);
    }

    [Fact]
    public void Grade3_SkipFromAFractionToAWholeNumber_EmptiedEntryPassedOver()
    {
        SkipAll(3, VerticalCalculationType, 10, 1);
        SkipAll(3, VerticalCalculationType, 0, 1);
        // The in-memory list holds two entries: the chapter 10 fraction mistake first, then the
        // chapter 0 whole-number one.
        string[] fraction = Answer(Utils.errorDataList[0].errorRecordList[0]).Split('—');
        string whole = Answer(Utils.errorDataList[1].errorRecordList[0]);
        // Skipping the first question, the fraction, lands on the whole-number mistake, so the
        // fraction slots are hidden.
        Run("mistakes", "set topicNum 4", "click titlePanel SetComputeViewActive", "click errorCompute SkipQuestion");
        Assert.False(Active("fraction"));
        Type("errorCompute", Scene.keys_3_error, whole);
        Assert.Equal(whole, Text("inputNum"));
        Run("click errorCompute ConfirmBtn");
        Assert.True(MarkedRight());

        Run("wait 0.5");
        // A wrong fraction answer first, then the right one, so the fraction is asked twice.
        Type("errorCompute", Scene.keys_3_error, fraction[0] + fraction[1] + "1");
        Run("click errorCompute ConfirmBtn", "wait 0.5");
        Type("errorCompute", Scene.keys_3_error, fraction[0] + fraction[1]);
        Run("click errorCompute ConfirmBtn", "wait 0.5");
        Assert.True(Active("overPanel(Clone)"));
        // Results are right, wrong, right. The initial skip adds no entry.
        Assert.Equal(new[] { "1", "0", "1" }, Utils.boolList);
        Assert.Empty(Mistakes(3));
    }

    [Fact]
    public void Grade3_WholeNumberAnswerCappedAtEightCharacters()
    {
        SkipAll(3, Written, 10, 1);
        Run("mistakes", "click titlePanel SetComputeViewActive");
        Type("errorCompute", Scene.keys_3_error, "123456789");
        // The ninth digit is dropped, because input is capped at eight characters.
        Assert.Equal("12345678", Text("inputNum"));
        Run("click errorCompute DeleteTextBtn");
        Type("errorCompute", Scene.keys_3_error, Answer(Mistakes(3)[0]));
        Run("click errorCompute ConfirmBtn", "wait 0.5");
        Assert.Equal(1, Utils.rightNum);
    }

    [Fact]
    public void Grade5_SkipMovesOnToTheNextMistake()
    {
        SkipAll(5, Conversion, 0, 2);
        string[] stored = Mistakes(5);
        string[] fields = stored[1].Split('|');
        Run("mistakes", "click titlePanel SetComputeViewActive", "click errorCompute SkipQuestion");
        // Grade 5 conversion records show field 0, three spaces and field 2. The expected answer
        // is field 3.
        Assert.Equal(fields[0] + "   " + fields[2], Text("num_1"));
        Type("errorCompute", Scene.keys_5, fields[3]);
        Run("click errorCompute ConfirmBtn", "wait 0.5");
        Assert.True(Active("overPanel(Clone)"));
        Assert.Equal(new[] { stored[0] }, Mistakes(5));
    }

    [Fact]
    public void Grade5_AnswerLongerThanFourCharactersCanBeRedone()
    {
        string record = "|||";
        // The "|||" seed has an empty fourth field, so the loop runs at least once. It regenerates
        // a single mistake, up to 20 times, until that field has at least five characters.
        for (int i = 0; i < 20 && record.Split('|')[3].Length < 5; i++)
        {
            Utils.errorDataList.Clear();
            SkipAll(5, Conversion, 1, 1);
            record = Mistakes(5)[0];
        }
        string[] fields = record.Split('|');
        Run("mistakes", "click titlePanel SetComputeViewActive");
        Assert.Equal(fields[0] + "   " + fields[2], Text("num_1"));
        Type("errorCompute", Scene.keys_5, fields[3]);
        // The typed answer takes the place of the spaces between the two parts.
        Assert.Equal(fields[0] + fields[3] + fields[2], Text("num_1"));
        Run("click errorCompute ConfirmBtn");
        Assert.True(MarkedRight());
        Run("wait 0.5");
        Assert.Empty(Mistakes(5));
    }
}
