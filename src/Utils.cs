/*
 * Holds only static fields, which the screens and tests read and write directly. Nothing is
 * instantiated, and each value lasts until something assigns it again.
 */
using System.Collections.Generic;

/// <summary>
/// 各界面共用的状态
/// </summary>
public class Utils
{
    public static int classIndex;                 //年级 1-6
    public static int volumeIndex;                //0 上册, 1 下册
    /// <summary>
    /// ListChapters builds it as unit*10 + position, so 35 is the sixth chapter of the fourth unit.
    /// </summary>
    public static int topicTitleIndex;            //章节索引 (单元*10 + 章节)
    public static int topicNum;                   //题目数量
    public static int rightNum;
    public static int wrongNum;
    public static int bilingIndex;                //购买的块

    public static string topicTitle = "";
    public static string topicTitleEx = "";
    public static string answerTimeText = "";

    public static bool isError;
    public static bool isMusic = true;
    public static bool isBilling;

    public static MyCalculationType myCalTye;
    public static PayStyle payInCompute;

    //每个年级下册的第一个单元 (口算, 笔算)
    public static int[] volumeSize_1 = { 1, 1, 1, 1, 1, 1 };
    public static int[] writtenSize = { 1, 1, 1, 1, 1, 1 };

    public static List<string> topicList = new List<string>();
    /// <summary>
    /// The tests read one entry per question: "1" for right, "0" for wrong or skipped.
    /// </summary>
    public static List<string> boolList = new List<string>();
    public static List<PracticeRecordData> practiceDataList = new List<PracticeRecordData>();
    public static List<ErrorData> errorDataList = new List<ErrorData>();
    public static List<ErrorData> SelectedDataList = new List<ErrorData>();
}
