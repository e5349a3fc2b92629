/*
 * A serializable wrapper that holds the list of chapter error records in a single object.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ErrorDataList
{
    public List<ErrorData> ErrorJson;
}
