/*
 * A serializable wrapper that holds all practice session records in a single object.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PracticeRecordList
{
    public List<PracticeRecordData> PracticeRecordJson;
}
