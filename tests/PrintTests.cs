/*
 * Checks that practice questions reach the print output and that the generators produce answerable
 * questions. The first test chooses a grade, type, chapter 0 and ten questions, clicks print, then
 * reads print.txt under the app's persistent data path. It expects a "grade/topic title/folder/"
 * header, ten ';'-separated questions and an analytics line naming the folder, grade and chapter.
 * The second test loads each grade's QuestionMethod_N class by reflection and asks it for twenty
 * questions per chapter listed in the locale tables. Where a question is plain arithmetic, it
 * evaluates the expression with DataTable.Compute and compares the result with the stated answer.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static MyCalculationType;

public class PrintTests : AppTest
{
    [Theory]
    [InlineData(1, VerticalCalculationType, "Cal")]
    [InlineData(2, VerticalCalculationType, "Cal")]
    [InlineData(3, Conversion, "Con")]
    [InlineData(4, Written, "Write")]
    [InlineData(5, Written, "Write")]
    [InlineData(6, VerticalCalculationType, "Cal")]
    public void Print_HandsTitleAndQuestionsToThePrintService(int grade, MyCalculationType type, string folder)
    {
        Choose(grade, type, 0, 10);
        Run("click titlePanel PrintTheMathTitle");
        // For grade 3 with folder "Con", the header is "3/<topic title>/Con/", and the questions
        // follow it directly.
        string prefix = grade + "/" + Utils.topicTitle + "/" + folder + "/";
        string printed = File.ReadAllText(Path.Combine(Application.persistentDataPath, "print.txt"));
        Assert.StartsWith(prefix, printed);
        // RemoveEmptyEntries keeps a trailing ';' from counting as an eleventh question.
        Assert.Equal(10, printed.Substring(prefix.Length).Split(';', StringSplitOptions.RemoveEmptyEntries).Length);
        Assert.Contains("[Umeng] print " + folder + "_" + grade + "_0", Output);
    }

    /// <summary>
    /// Every chapter of every table has a generator: its printed questions have answers, no '/', and
    /// those that are plain arithmetic (fractions written a—b) have the computed answer.
    /// </summary>
    [Fact]
    public void EveryChapterInTheTables_PrintsQuestionsWithComputedAnswers()
    {
        // The index t is cast to MyCalculationType below, so types[t] must name the locale key for
        // enum value t.
        string[] types = { "volume", "written", "unitConversion", "powerEnhanced" };
        int chapters = 0, checkedAnswers = 0;
        for (int grade = 1; grade <= 6; grade++)
        {
            Utils.classIndex = grade;
            // The name is assembly-qualified, so the class is looked up in the Scripts assembly.
            object generator = Activator.CreateInstance(System.Type.GetType("QuestionMethod_" + grade + ", Scripts"));
            for (int t = 0; t < types.Length; t++)
            {
                Utils.myCalTye = (MyCalculationType)t;
                string units = LocaleManager.getLiteral(types[t] + "Text");
                // "".Split('|') yields one empty element, so without the empty check a type with
                // no units would still count one unit.
                for (int unit = 0; units != "" && unit < units.Split('|').Length; unit++)
                {
                    for (int j = 0; j < LocaleManager.getLiteral(types[t] + "Text_" + unit).Split('|').Length; j++, chapters++)
                    {
                        // The chapter id packs unit and chapter: unit 1, chapter 2 gives 12. The
                        // second argument asks for 20 questions.
                        string info = (string)generator.GetType().GetMethod("CerateTopicInfo").Invoke(generator, new object[] { unit * 10 + j, 20 });
                        string[] items = info.Split(';', StringSplitOptions.RemoveEmptyEntries);
                        Assert.Equal(20, items.Length);
                        Assert.DoesNotContain("/", info);
                        foreach (string item in items)
                        {
                            // Only items made of digits, operators, '—' fractions and '%' followed
                            // by "=(answer)" are evaluated. Other items are only required to carry
                            // a parenthesised answer.
                            Match m = Regex.Match(item, @"^([\d.+\-×÷—%]+)=\((.+)\)$");
                            Assert.Matches(@"\(.+\)", item);
                            if (m.Success)
                            {
                                // Trace for "1—4+50%": the fraction becomes "(1.0/4)", giving
                                // "(1.0/4)+50%", and then "(1.0/4)+50/100.0", which evaluates to
                                // 0.75.
                                string expression = Regex.Replace(m.Groups[1].Value, @"(\d+)—(\d+)", "($1.0/$2)").Replace("%", "/100.0").Replace('×', '*').Replace('÷', '/');
                                // The answers are compared to six decimal places.
                                Assert.Equal(Convert.ToDouble(new DataTable().Compute(expression, null)), double.Parse(m.Groups[2].Value), 6);
                                checkedAnswers++;
                            }
                        }
                    }
                }
            }
        }
        Assert.Equal(43, chapters);
        Assert.True(checkedAnswers > 20 * 20);
    }
}
