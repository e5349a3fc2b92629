/*
 * Makes one printable grade-six question at a time. CallTheCorrespondingMethod rolls random
 * operands and picks a question form by Utils.myCalTye and the chapter index. SetTopic then stores
 * the question, answer and topic name in the public fields. CerateTopicInfo calls it num times and
 * joins those fields, with the unit in rihgtData, into one string.
 */
using UnityEngine;

/// <summary>
/// 六年级出题 (只用于打印). 分数用 '—' 表示: "2—5" 是五分之二
/// </summary>
public class QuestionMethod_6
{
    public string leftData;
    public string rihgtData;
    public string resultData;
    public string topicName;

    /// <summary>
    /// Each value is a multiple of 5, so p*k/5 below is exact: 25%×60 gives 25*3/5 = 15.
    /// </summary>
    private int[] percents = { 10, 20, 25, 30, 40, 50, 75 };

    /// <summary>
    /// 按题型和章节索引出一道题
    /// </summary>
    public void CallTheCorrespondingMethod(int index)
    {
        rihgtData = "";
        int k = Random.Range(1, 10);
        int d = Random.Range(2, 10);
        // a runs from 1 to d-1, so a—d is always a proper fraction.
        int a = Random.Range(1, d);
        if (Utils.myCalTye == MyCalculationType.Written)
        {
            switch (index)
            {
                case 0:
                    //解比例 a:d=(a*k):x
                    SetTopic(a + ":" + d + "=" + a * k + ":x，x=", d * k + "", "解比例");
                    break;
                case 10:
                    //圆的周长 C=2πr, π取3.14
                    SetTopic("r=" + k + "厘米，C=", ((double)(6.28m * k)).ToString(), "圆的周长");
                    rihgtData = "厘米";
                    break;
            }
        }
        else
        {
            switch (index)
            {
                case 0:
                    SetTopic(a + "—" + d + "×" + d * k + "=", a * k + "", "分数乘整数");
                    break;
                case 1:
                    SetTopic(a * k + "÷" + a + "—" + d + "=", d * k + "", "整数除以分数");
                    break;
                case 10:
                    int p = percents[Random.Range(0, percents.Length)];
                    SetTopic(p + "%×" + k * 20 + "=", p * k / 5 + "", "百分数");
                    break;
            }
        }
    }

    private void SetTopic(string left, string result, string name)
    {
        leftData = left;
        resultData = result;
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
