/*
 * One finished practice session: the chapter, the right and wrong counts, the time used and when
 * the session happened as text, the question records and their results, and whether the chapter is
 * a paid one.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 一次练习的记录
/// </summary>
[Serializable]
public class PracticeRecordData
{
    public int practiceTitleIndex;
    public string practiceTitleName;
    public string practiceTitleEX;
    public int rightNum;
    public int errorNum;
    public string practiceUseTime;
    public string practiceTime;
    public List<string> practiceRecordList;
    public List<string> practiceBoolList;
    public bool isBiling;
}
