/*
 * Makes second-grade arithmetic questions by chapter index. The answers are whole numbers below
 * 100 in every case. CallTheCorrespondingMethod fills the fields for one random question, and
 * CerateTopicInfo joins num of them for printing. Other indexes leave the previous question in
 * place.
 */
using UnityEngine;

/// <summary>
/// 二年级出题: 口算, 答案只有数字 (最多4位)
/// </summary>
public class QuestionMethod_2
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
                //两位数加两位数
                int a = Random.Range(10, 90);
                // b runs from 10 to 99 − a, so the sum never exceeds 99. For example, a = 85
                // allows b from 10 to 14.
                int b = Random.Range(10, 100 - a);
                SetTopic(a + "+" + b + "=", a + b, "加法");
                break;
            case 1:
                //两位数减两位数
                a = Random.Range(20, 100);
                // b runs from 10 to a − 10, so the difference is at least 10. For example, a = 20
                // forces b = 10.
                b = Random.Range(10, a - 9);
                SetTopic(a + "-" + b + "=", a - b, "减法");
                break;
            case 10:
                //表内乘法
                a = Random.Range(1, 10);
                b = Random.Range(1, 10);
                SetTopic(a + "×" + b + "=", a * b, "乘法");
                break;
            case 11:
                //表内除法
                a = Random.Range(1, 10);
                b = Random.Range(1, 10);
                // The dividend is built as a product, so the division is always exact. For
                // example, a = 6 and b = 4 give "24÷4=" with answer 6.
                SetTopic(a * b + "÷" + b + "=", a, "除法");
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
            info += leftData + "(" + resultData + ")" + rihgtData + ";";
        }
        return info;
    }
}
