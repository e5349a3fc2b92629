/*
 * Plays whole practice runs through the typed commands. It checks the screen, the counts in Utils
 * and the JSON files written at the end. The questions are random, so each test reads the shown
 * question, computes the answer itself and types it on the keypad. The wait commands advance the
 * engine clock so that delayed steps, such as showing the next question, run.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static MyCalculationType;

public class PracticeTests : AppTest
{
    static string Sum(string question)
    {
        string[] n = question.TrimEnd('=').Split('+');
        // Parses "a+b=": "27+15=" gives "42".
        return int.Parse(n[0]) + int.Parse(n[1]) + "";
    }

    [Fact]
    public void Grade2_RightWrongAndSkipped_EndsWithResultsAndFiles()
    {
        Choose(2, VerticalCalculationType, 0, 3);
        Run("click titlePanel SetComputeViewActive");
        string first = Text("num_1");
        string preview = Text("tips");
        Type("numCompute", Scene.keys_2, "12345");
        // The input holds at most four digits, so the fifth key is dropped.
        Assert.Equal("1234", Text("inputNum"));
        Run("click numCompute DeleteTextBtn");
        Assert.Equal("", Text("inputNum") + Text("num_3"));

        Type("numCompute", Scene.keys_2, Sum(first));
        // The second confirm and the skip come while the right answer is still shown. The final
        // counts of one right and two wrong show that both are ignored.
        Run("click numCompute ConfirmBtn", "click numCompute ConfirmBtn", "click numCompute SkipQuestion");
        Assert.True(MarkedRight());
        Assert.Equal("select", Scene.Get<AudioSource>("numCompute").clip.name);
        Assert.Equal(first, Text("num_1"));
        Run("wait 0.5");
        // After half a second, the preview in tips becomes the current question, and remainNum
        // reads second of three.
        Assert.Equal(preview, Text("num_1"));
        Assert.Equal("2/3", Text("remainNum"));

        Type("numCompute", Scene.keys_2, Sum(preview) + "1");
        Run("click numCompute ConfirmBtn");
        Assert.False(MarkedRight());
        Assert.Equal("beep", Scene.Get<AudioSource>("numCompute").clip.name);
        Run("wait 0.5");
        // On the third and last question, tips is no longer active.
        Assert.False(Active("tips"));
        Run("wait 1", "click numCompute SkipQuestion");

        Assert.False(Active("computePanel"));
        Assert.True(Active("overPanel(Clone)"));
        Assert.Contains("[AD] 1", Output);
        Assert.Equal(1, Utils.rightNum);
        Assert.Equal(2, Utils.wrongNum);
        Assert.Equal(new[] { "1", "0", "0" }, Utils.boolList);
        Assert.Equal(3, Utils.topicList.Count);
        // The run lasts about two seconds of engine time, so the time text is 0:0 followed by one
        // digit.
        Assert.Matches("^0:0\\d$", Utils.answerTimeText);
        JsonElement practice = ReadJson("Practice_2.json").GetProperty("PracticeRecordJson")[0];
        Assert.Equal(2, practice.GetProperty("errorNum").GetInt32());
        Assert.Equal("两位数加两位数的口算", practice.GetProperty("practiceTitleName").GetString());
        JsonElement mistakes = ReadJson("Error_2.json").GetProperty("ErrorJson")[0];
        Assert.Equal("100以内的加法和减法", mistakes.GetProperty("errorTitleName").GetString());
        string[] records = Records(mistakes, "errorRecordList");
        Assert.Equal(2, records.Length);
        // The second record is the skipped question: its '|' fields end with an empty answer "(
        // )", an empty field, the right answer and 0.
        Assert.EndsWith("|(   )||" + Sum(records[1].Split('|')[0]) + "|0", records[1]);
    }

    [Fact]
    public void History_NewestFirst_MistakeFileOnlyWhenWrong()
    {
        Choose(2, VerticalCalculationType, 0, 1);
        Run("click titlePanel SetComputeViewActive");
        Type("numCompute", Scene.keys_2, Sum(Text("num_1")));
        Run("click numCompute ConfirmBtn", "wait 0.5");
        // A run with no mistakes writes the practice file but no mistake file.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Error_2.json")));

        Run("click titlePanel SetComputeViewActive", "click numCompute SkipQuestion");
        JsonElement history = ReadJson("Practice_2.json").GetProperty("PracticeRecordJson");
        Assert.Equal(0, history[0].GetProperty("rightNum").GetInt32());
        // History is newest first, so the second run's skip comes first.
        Assert.Equal(1, history[1].GetProperty("rightNum").GetInt32());
        Assert.Single(Records(ReadJson("Error_2.json").GetProperty("ErrorJson")[0], "errorRecordList"));
    }

    [Fact]
    public void Grade3_FractionAnswers_SequentialOrBySlot()
    {
        Choose(3, VerticalCalculationType, 10, 2);
        Run("click titlePanel SetComputeViewActive");
        string[] lines = Text("num_1").Split('\n');
        Assert.Equal("—+—=", lines[1]);
        Assert.Equal(0.5f, Scene.Get<UnityEngine.UI.Text>("num_1").lineSpacing);
        // The numerator digits sit at lines[0][0] and lines[0][2], and the denominator at
        // lines[2][0]. For "1 2" over "5", this types 3 then 5, filling the numerator and then the
        // denominator in order.
        Type("numCompute", Scene.keys_3, lines[0][0] - '0' + (lines[0][2] - '0') + "" + lines[2][0]);
        Run("click numCompute ConfirmBtn", "click numCompute SkipQuestion");
        Assert.True(MarkedRight());
        Run("wait 0.5");
        Assert.Equal("2/2", Text("remainNum"));

        lines = Text("num_1").Split('\n');
        // down moves typing to the denominator slot and up moves it back to the numerator, so the
        // two can be filled in either order.
        Run("press down");
        Type("numCompute", Scene.keys_3, lines[2][0] + "");
        Run("press up");
        Type("numCompute", Scene.keys_3, lines[0][0] - '0' + (lines[0][2] - '0') + "");
        Run("click numCompute ConfirmBtn");
        Assert.True(MarkedRight());
        Run("wait 0.5");
        Assert.Equal(2, Utils.rightNum);
        // The stored answer is numerator, fraction bar and denominator on three lines, such as
        // "3\n—\n5".
        Assert.Equal(lines[0][0] - '0' + (lines[0][2] - '0') + "\n—\n" + lines[2][0], Utils.topicList[1].Split('|')[1]);
    }

    [Fact]
    public void Grade3_TwoFormAnswer_EitherFormIsRight()
    {
        Choose(3, VerticalCalculationType, 11, 2);
        Run("click titlePanel SetComputeViewActive");
        for (int i = 0; i < 2; i++)
        {
            string[] lines = Text("num_1").Split('\n');
            // n is the numerator difference, and g counts down from n to the greatest common
            // divisor. For 3−1 over 4, n=2, d=4 and g=2, so the first question gets "24" and the
            // second "12".
            int n = lines[0][0] - lines[0][2], d = lines[2][0] - '0', g = n;
            while (d % g != 0 || n % g != 0)
            {
                g--;
            }
            Type("numCompute", Scene.keys_3, i == 0 ? n + "" + d : n / g + "" + d / g);
            Run("click numCompute ConfirmBtn", "wait 0.5");
        }
        Assert.Equal(2, Utils.rightNum);
    }

    [Fact]
    public void Grade3_LayoutFollowsTheQuestionsFlag()
    {
        Choose(3, VerticalCalculationType, 1, 2);
        Run("click titlePanel SetComputeViewActive");
        string left = Text("num_1");
        string right = Text("num_5");
        // num_5 shows the remainder after "……" when the question has one, and the title then moves
        // by ten per character of the question.
        Assert.StartsWith("……", right);
        Assert.Equal(left.Length * 10, GameObject.Find("titleObj").transform.localPosition.x);
        string[] n = left.TrimEnd('=').Split('÷');
        // The quotient is (dividend − remainder) / divisor: "17÷5=" with "……2" types 3.
        Type("numCompute", Scene.keys_3, (int.Parse(n[0]) - int.Parse(right.Substring(2))) / int.Parse(n[1]) + "");
        Run("click numCompute ConfirmBtn");
        Assert.True(MarkedRight());

        Run("click computePanel ExitErrorPanel");
        Choose(3, VerticalCalculationType, 0, 2);
        Run("click titlePanel SetComputeViewActive");
        // Chapter 0 shows no remainder, and the title sits at the fixed 180.
        Assert.Equal(180, GameObject.Find("titleObj").transform.localPosition.x);
        Assert.Equal("", Text("num_5"));
    }

    [Fact]
    public void Grade5_ConversionShowsUnitsAroundTheTypedAnswer()
    {
        Choose(5, Conversion, 0, 2);
        Run("click titlePanel SetComputeViewActive");
        string question = Text("num_1");
        int unit = question.IndexOf('米');
        string left = question.Substring(0, unit + 2), right = question.Substring(unit + 2);
        // The question is a number, 米, one more character, then the target unit. 厘米 multiplies by
        // 100 and any other unit by 10, so 2.5 with 厘米 expects 250.
        decimal answer = decimal.Parse(question.Substring(0, unit)) * (right == "厘米" ? 100 : 10);
        Type("numCompute", Scene.keys_5, "1234567890");
        // This keypad input holds nine characters, so the tenth is dropped.
        Assert.Equal("123456789", Text("inputNum"));
        Run("click numCompute DeleteTextBtn");
        Assert.Equal(question, Text("num_1"));
        Type("numCompute", Scene.keys_5, ((double)answer).ToString());
        // The typed answer is shown between the two halves of the question, as in "2.5米=250厘米".
        Assert.Equal(left + (double)answer + right, Text("num_1"));
        Run("click numCompute ConfirmBtn");
        Assert.True(MarkedRight());
    }
}
