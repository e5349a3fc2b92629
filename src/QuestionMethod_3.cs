/*
 * Makes third-grade questions. Utils.myCalTye selects written, conversion, or, for any other type,
 * mental arithmetic, and the chapter index then selects the form. leftData ends in a "_0" or "_1"
 * style marker. Some answers hold two accepted forms joined by '?'. CerateTopicInfo strips the
 * marker and keeps only the first form when printing.
 */
using UnityEngine;

/// <summary>
/// 三年级出题. leftData 以 "_0"/"_1" 结尾 (界面样式), rihgtData 是填空框后面的文字;
/// 分数用 '—' 表示 (答案 "3—5"), 有两种写法的答案为 "a?b"
/// </summary>
public class QuestionMethod_3
{
    public string leftData;
    public string rihgtData;
    public string resultData;
    public string topicName;

    /// <summary>
    /// Entry 2k is the source unit and entry 2k+1 the target unit, converted by lengthRate[k]. For
    /// example, k = 1 is 米 to 厘米 ×100, and k = 3 is 千米 to 米 ×1000.
    /// </summary>
    private string[] lengthUnit = { "米", "分米", "米", "厘米", "分米", "厘米", "千米", "米" };
    private int[] lengthRate = { 10, 100, 10, 1000 };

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
        int a, b, d;
        switch (index)
        {
            case 0:
                //两位数乘一位数
                a = Random.Range(11, 50);
                b = Random.Range(2, 10);
                SetTopic(a + "×" + b + "=_0", a * b + "", "乘法");
                break;
            case 1:
                //有余数的除法: 17÷5=(3)……2
                b = Random.Range(2, 10);
                a = Random.Range(1, 10);
                // The remainder lies between 1 and b − 1, so it is never zero and always smaller
                // than the divisor.
                int r = Random.Range(1, b);
                // b * a + r is added up as an int before the "÷" turns the expression into a
                // string. For example, b = 5, a = 3, r = 2 give "17÷5=" with answer 3 and
                // rihgtData "……2".
                SetTopic(b * a + r + "÷" + b + "=_1", a + "", "有余数的除法");
                rihgtData = "……" + r;
                break;
            case 10:
                //同分母分数加法, 和小于1
                d = Random.Range(3, 10);
                // d runs from 3 to 9, a from 1 to d − 2, and b from 1 to d − a − 1, so a + b ≤ d −
                // 1. For example, d = 5 and a = 3 force b = 1, giving 4/5.
                a = Random.Range(1, d - 1);
                b = Random.Range(1, d - a);
                // The fraction is drawn on three lines: the numerators, the bars with the
                // operator, then the denominators.
                SetTopic(a + " " + b + "\n—+—=\n" + d + " " + d + "_0", a + b + "—" + d, "分数加法");
                break;
            case 11:
                //同分母分数减法, 差可以约分: 两种写法都对
                int[] denominators = { 4, 6, 8, 9 };
                d = denominators[Random.Range(0, denominators.Length)];
                int n;
                do
                {
                    // n is redrawn until it shares a factor with d, so the answer can be reduced.
                    // Each listed d has such an n; for d = 4 the only choice is n = 2.
                    n = Random.Range(2, d - 1);
                }
                while (Gcd(n, d) == 1);
                // b runs from 1 to d − n − 1, and the first numerator is n + b, which keeps it
                // below d. For example, d = 4 and n = 2 give 3/4 − 1/4 with answer "2—4?1—2".
                b = Random.Range(1, d - n);
                int g = Gcd(n, d);
                SetTopic(n + b + " " + b + "\n—-—=\n" + d + " " + d + "_0", n + "—" + d + "?" + n / g + "—" + d / g, "分数减法");
                break;
        }
    }

    //笔算
    private void WrittenMethod(int index)
    {
        int a, b;
        switch (index)
        {
            case 0:
                a = Random.Range(100, 1000);
                b = Random.Range(100, 1000);
                SetTopic(a + "+" + b + "=_0", a + b + "", "三位数加法");
                break;
            case 1:
                a = Random.Range(200, 1000);
                // b < a, so the difference is always positive.
                b = Random.Range(100, a);
                SetTopic(a + "-" + b + "=_0", a - b + "", "三位数减法");
                break;
            case 10:
                a = Random.Range(11, 100);
                b = Random.Range(11, 100);
                SetTopic(a + "×" + b + "=_0", a * b + "", "两位数乘法");
                break;
            case 11:
                b = Random.Range(2, 10);
                a = Random.Range(12, 100);
                // The dividend is a × b, so the quotient is exactly a, from 12 to 99.
                SetTopic(a * b + "÷" + b + "=_0", a + "", "除法");
                break;
        }
    }

    //单位换算: 3米=(30)分米
    private void ConversionMethod(int index)
    {
        int n = Random.Range(1, 10);
        switch (index)
        {
            case 0:
                int k = Random.Range(0, lengthRate.Length);
                SetTopic(n + lengthUnit[k * 2] + "=_1", n * lengthRate[k] + "", "长度单位");
                rihgtData = lengthUnit[k * 2 + 1];
                break;
            case 1:
                bool ton = Random.Range(0, 2) == 0;
                // Either 吨 to 千克 or 千克 to 克; both multiply by 1000.
                SetTopic(n + (ton ? "吨" : "千克") + "=_1", n * 1000 + "", "质量单位");
                rihgtData = ton ? "千克" : "克";
                break;
        }
    }

    private int Gcd(int a, int b)
    {
        // Euclid's algorithm: Gcd(6, 9) → Gcd(9, 6) → Gcd(6, 3) → Gcd(3, 0) = 3.
        return b == 0 ? a : Gcd(b, a % b);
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
            // For example, leftData "17÷5=_1", answer "3" and rihgtData "……2" print as
            // "17÷5=(3)……2;".
            info += leftData.Split('_')[0] + "(" + resultData.Split('?')[0] + ")" + rihgtData + ";";
        }
        return info;
    }
}
