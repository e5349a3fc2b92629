/*
 * One chapter's wrong answers, together with the chapter's title and topic names and indexes. It
 * is serializable so that ErrorDataList can hold it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 一个章节的错题
/// </summary>
[Serializable]
public class ErrorData
{
    public int errorTitleIndex;
    public string errorTitleName;
    public string errorTopicName;
    public int errorTopicIndex;
    public List<string> errorRecordList;
    public bool isNeedBiling;
}
