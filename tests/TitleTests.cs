/*
 * Exercises the title panel's controls through the shared test commands. Starting a practice is
 * checked for its analytics line, its click sound and which panels open. Grades without a practice
 * panel are checked for an ArgumentException. Other tests cover the default chapter and count for
 * a grade, semester and type, the chapter list and count tiers, and the count toggles. The last
 * test checks that opening the exit prompt freezes the clock and that exiting closes the practice
 * panel, in normal and redo modes.
 */
using System;
using UnityEngine;
using Xunit;
using static MyCalculationType;

public class TitleTests : AppTest
{
    [Fact]
    public void StartPractice_SendsEventPlaysClickAndOpensPracticeView()
    {
        Choose(3, VerticalCalculationType, 0, 10);
        Run("click titlePanel SetComputeViewActive");
        // The analytics line names the folder, grade and chapter chosen, here Cal_3_0.
        Assert.Contains("[Umeng] calculation Cal_3_0", Output);
        Assert.True(Scene.Get<AudioSource>("titlePanel").isPlaying);
        Assert.True(Active("computePanel") && Active("numCompute"));
        // The redo view and the draft panel stay hidden until DraftBtn is pressed.
        Assert.False(Active("errorCompute") || Active("draftPanel"));
        Run("click computePanel DraftBtn");
        Assert.True(Active("draftPanel"));
    }

    [Fact]
    public void StartPractice_WithoutMusic_PlaysNoClick()
    {
        Choose(2, VerticalCalculationType, 0, 10);
        // With isMusic false, the start click plays no sound.
        Run("set isMusic false", "click titlePanel SetComputeViewActive");
        Assert.False(Scene.Get<AudioSource>("titlePanel").isPlaying);
        Assert.True(Active("numCompute"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(4)]
    [InlineData(6)]
    public void StartPractice_GradeWithoutPanel_Fails(int grade)
    {
        Choose(grade, VerticalCalculationType, 0, 10);
        // Grades 1, 4 and 6 throw here, and the practice panel stays closed afterwards.
        Assert.Throws<ArgumentException>(() => Scene.Get<TitleChoose>("titlePanel").SetComputeViewActive());
        Assert.False(Active("computePanel"));
    }

    [Theory]
    [InlineData(3, VerticalCalculationType, 0, 0, "两位数乘一位数的...", "10")]
    [InlineData(3, VerticalCalculationType, 1, 10, "同分母分数加法", "10")]
    [InlineData(5, Written, 1, 10, "分数化成小数", "10")]
    [InlineData(4, Conversion, 1, 0, "面积单位换算", "10")]
    [InlineData(4, Billing, 0, 0, "加法运算定律", "5")]
    public void DefaultChapter_ByTypeGradeAndSemester(int grade, MyCalculationType type, int semester, int index, string label, string count)
    {
        // TitleContorlValue 0 applies the default chapter for the grade, semester and type set
        // just before.
        Run("set classIndex " + grade, "set volumeIndex " + semester, "set myCalTye " + type, "click titlePanel TitleContorlValue 0");
        Assert.Equal(label, Text("chooseText"));
        Assert.Equal(count, Text("topicNumText"));
        Assert.Equal(index, Utils.topicTitleIndex);
        Assert.Equal(int.Parse(count), Utils.topicNum);
        // The first row's label is shortened with "...", so the dots are trimmed before matching
        // it as a prefix of the full title.
        Assert.StartsWith(label.TrimEnd('.'), Utils.topicTitle);
        Assert.NotEqual("", Utils.topicTitleEx);
    }

    [Fact]
    public void ChooseChapter_ListsChaptersAndResetsCountByTier()
    {
        Choose(4, Conversion, 0, 10);
        Run("click titlePanel KnowledgeChooseClick");
        Assert.Equal("面积单位换算", Text("chapter_0"));
        Assert.Equal("单元测试", Text("chapter_2"));
        Run("press chapter_2");
        Assert.False(Active("chooseBG"));
        Assert.Equal(2, Utils.topicTitleIndex);
        Assert.Equal("单元测试", Text("chooseText"));
        // Choosing the chapter at index 2 sets the count to 20. Choosing index 1 afterwards drops
        // it back to 10.
        Assert.Equal(20, Utils.topicNum);
        Assert.Equal("20", Text("topicNumText"));
        Assert.Equal("面积和质量单位换算", Utils.topicTitleEx);
        Run("click titlePanel KnowledgeChooseClick", "press chapter_1");
        Assert.Equal(10, Utils.topicNum);
    }

    [Fact]
    public void QuestionCount_LabelsByTierAndTakesTheToggleThatIsOn()
    {
        Choose(4, Conversion, 2, 20);
        Run("click titlePanel TopicNumChooseClick");
        Assert.Equal(new[] { "20", "40", "60", "100" }, new[] { Text("toggleText_0"), Text("toggleText_1"), Text("toggleText_2"), Text("toggleText_3") });
        // Confirming with no toggle changed keeps the first option.
        Run("click titlePanel ToggleNumChooseClick");
        Assert.Equal(20, Utils.topicNum);
        Assert.False(Active("topicNum"));
        Run("click titlePanel TopicNumChooseClick", "toggle toggle_2 on", "click titlePanel ToggleNumChooseClick");
        Assert.Equal(60, Utils.topicNum);
        Assert.Equal("60", Text("topicNumText"));

        Run("click titlePanel TopicNumChooseClick");
        GameObject title = GameObject.Find("titlePanel");
        // Disabling and re-enabling the title panel leaves the count chooser closed.
        title.SetActive(false);
        title.SetActive(true);
        Assert.False(Active("topicNum"));
    }

    [Fact]
    public void QuestionCount_Grade2Chapter51_OffersUnitTestCounts()
    {
        // Chapter 51 of grade 2 offers the same 20 to 100 counts.
        Run("set classIndex 2", "click titlePanel TitleContorlValue 0", "set topicTitleIndex 51", "click titlePanel TopicNumChooseClick");
        Assert.Equal("20", Text("toggleText_0"));
        Assert.Equal("100", Text("toggleText_3"));
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(3, false)]
    [InlineData(5, false)]
    [InlineData(2, true)]
    [InlineData(3, true)]
    [InlineData(5, true)]
    public void LeaveEarly_PausesClockAndExitRemovesPanel(int grade, bool redo)
    {
        Choose(grade, VerticalCalculationType, 0, 1);
        if (redo)
        {
            // In redo mode, the one question is skipped first so that a mistake exists to redo.
            Run("click titlePanel SetComputeViewActive", "click numCompute SkipQuestion", "mistakes");
        }
        string view = redo ? "errorCompute" : "numCompute";
        // The wait lets the clock advance before the exit prompt is opened.
        Run("click titlePanel SetComputeViewActive", "wait 1.5", "click " + view + " OpenTipsPanel");
        Assert.True(Active("exitPanel"));
        // The "[AD] 0" line appears only when leaving a normal practice, not a redo.
        Assert.Equal(!redo, Output.Contains("[AD] 0"));
        string paused = Text("time");
        Run("wait 2");
        Assert.Equal(paused, Text("time"));
        Run("click " + view + " CloseTipsPanel", "wait 2");
        Assert.False(Active("exitPanel"));
        // After the prompt is closed, the clock runs again.
        Assert.NotEqual(paused, Text("time"));
        Run("click " + view + " OpenTipsPanel", "click " + view + " ExitErrorPanel");
        Assert.False(Active("computePanel"));
    }
}
