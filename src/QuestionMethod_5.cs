/*
 * Makes fifth-grade decimal questions. Utils.myCalTye selects written, conversion or mental
 * arithmetic, and the chapter index selects the form. Values are decimal so results stay exact.
 * SetTopic formats the answer through double, which drops trailing zeros, so 2.50 is stored as
 * "2.5".
 */
using UnityEngine;

/// <summary>
/// 五年级出题. 界面显示 leftData + 输入 + rihgtData ("3.5米=" … "厘米"), 答案最多9个字符
/// </summary>
public class QuestionMethod_5
{
    public string leftData;
    public string rihgtData;
    public string resultData;
    public string topicName;

    /// <summary>
    /// 按题型和章节索引出一道题
    /// </summary>
    public void CallTheCorrespondingMethod(int index)
    {
        rihgtData = "";
        if (Utils.myCalTye == MyCalculationType.Written)
        {
            WrittenMethod(index);
        }
        else if (Utils.myCalTye == MyCalculationType.Conversion)
        {
            ConversionMethod(index);
        }
        else
        {
            CalculationMethod(index);
        }
    }

    //口算
    private void CalculationMethod(int index)
    {
        // a is drawn before the switch, from 1.1 to 9.9, and every mental chapter uses it.
        decimal a = Random.Range(11, 100) / 10m;
        switch (index)
        {
            case 0:
                int b = Random.Range(2, 10);
                SetTopic(Format(a) + "×" + b + "=", a * b, "小数乘整数");
                break;
            case 1:
                decimal c = Random.Range(1, 10) / 10m;
                // The product has at most two decimal places. For example, 2.3 × 0.4 gives 0.92.
                SetTopic(Format(a) + "×" + Format(c) + "=", a * c, "小数乘小数");
                break;
            case 10:
                decimal x = Random.Range(11, 100) / 10m;
                // The right-hand side shows x + a. For example, x = 1.5 and a = 2.3 give
                // "x+2.3=3.8，x=" with answer 1.5.
                SetTopic("x+" + Format(a) + "=" + Format(x + a) + "，x=", x, "解方程");
                break;
        }
    }

    //笔算
    private void WrittenMethod(int index)
    {
        switch (index)
        {
            case 0:
                decimal b = Random.Range(2, 10) / 10m;
                int q = Random.Range(2, 30);
                // The dividend is built as b × q, so the quotient is the whole number q. For
                // example, b = 0.4 and q = 12 give "4.8÷0.4=" with answer 12.
                SetTopic(Format(b * q) + "÷" + Format(b) + "=", q, "除数是小数");
                break;
            case 10:
                int[] denominators = { 2, 4, 5, 8 };
                int d = denominators[Random.Range(0, denominators.Length)];
                // These denominators give terminating decimals. For example, n = 3 and d = 8 give
                // the answer 0.375.
                int n = Random.Range(1, d);
                SetTopic(n + "÷" + d + "=", (decimal)n / d, "分数化小数");
                break;
        }
    }

    //单位换算
    private void ConversionMethod(int index)
    {
        switch (index)
        {
            case 0:
                decimal m = Random.Range(11, 100) / 10m;
                bool cm = Random.Range(0, 2) == 0;
                // For example, 3.5米 gives 350 厘米, or 35 分米.
                SetTopic(Format(m) + "米=", m * (cm ? 100 : 10), "长度单位");
                rihgtData = cm ? "厘米" : "分米";
                break;
            case 1:
                int g = Random.Range(1, 1000);
                // For example, 45克 gives 0.045 千克.
                SetTopic(g + "克=", g / 1000m, "质量单位");
                rihgtData = "千克";
                break;
        }
    }

    private string Format(decimal d)
    {
        // Trailing zeros disappear (350.0 becomes "350"), and the decimal separator follows the
        // current culture.
        return ((double)d).ToString();
    }

    private void SetTopic(string left, decimal result, string name)
    {
        leftData = left;
        resultData = Format(result);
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
