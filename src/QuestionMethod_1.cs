/*
 * Makes first-grade arithmetic questions by chapter index. CallTheCorrespondingMethod fills
 * leftData, resultData and topicName for one random question, and CerateTopicInfo repeats that num
 * times into a printable string. Indexes other than 0, 1, 10 and 11 only clear rihgtData and leave
 * the previous question in place.
 */
using UnityEngine;

/// <summary>
/// 一年级出题: 口算 (只用于打印)
/// </summary>
public class QuestionMethod_1
{
    public string leftData;
    public string rihgtData;
    public string resultData;
    public string topicName;

    /// <summary>
    /// 按章节索引出一道题
    /// </summary>
    public void CallTheCorrespondingMethod(int index)
    {
        rihgtData = "";
        switch (index)
        {
            case 0:
                //10以内的加法
                int a = Random.Range(0, 10);
                // Random.Range excludes its int maximum, so b ≤ 10 − a and the sum stays within
                // 10. For example, a = 7 allows b from 0 to 3.
                int b = Random.Range(0, 11 - a);
                SetTopic(a + "+" + b + "=", a + b, "加法");
                break;
            case 1:
                //10以内的减法
                a = Random.Range(1, 11);
                b = Random.Range(0, a + 1);
                SetTopic(a + "-" + b + "=", a - b, "减法");
                break;
            case 10:
                //20以内的退位减法
                a = Random.Range(11, 19);
                // b is larger than a's ones digit, so the subtraction always borrows. For example,
                // a = 13 gives b from 4 to 9, and a = 18 allows only b = 9.
                b = Random.Range(a % 10 + 1, 10);
                SetTopic(a + "-" + b + "=", a - b, "退位减法");
                break;
            case 11:
                //两位数加一位数
                a = Random.Range(10, 100);
                b = Random.Range(1, 10);
                SetTopic(a + "+" + b + "=", a + b, "加法");
                break;
        }
    }

    private void SetTopic(string left, int result, string name)
    {
        leftData = left;
        resultData = result + "";
        topicName = name;
    }

    /// <summary>
    /// 打印用: num道题, 每题 "题目(答案)", 以';'分隔
    /// </summary>
    public string CerateTopicInfo(int index, int num)
    {
        string info = "";
        for (int i = 0; i < num; i++)
        {
            CallTheCorrespondingMethod(index);
            // rihgtData is always empty here, so each entry reads like "3+4=(7);".
            info += leftData + "(" + resultData + ")" + rihgtData + ";";
        }
        return info;
    }
}
