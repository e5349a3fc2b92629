/*
 * Makes fourth-grade questions. Utils.myCalTye selects written, conversion, Billing (practice with
 * the operation laws) or mental arithmetic, and the chapter index then selects the form.
 * CerateTopicInfoBiling returns the same as CerateTopicInfo, so enhanced questions come out only
 * when Utils.myCalTye is already Billing.
 */
using UnityEngine;

/// <summary>
/// 四年级出题 (只用于打印), 含付费的强化练习
/// </summary>
public class QuestionMethod_4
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
        else if (Utils.myCalTye == MyCalculationType.Billing)
        {
            PowerMethod(index);
        }
        else
        {
            CalculationMethod(index);
        }
    }

    //口算
    private void CalculationMethod(int index)
    {
        int a, b, c;
        switch (index)
        {
            case 0:
                // Both factors are multiples of ten from 10 to 90, so products reach up to 8100.
                a = Random.Range(1, 10) * 10;
                b = Random.Range(1, 10) * 10;
                SetTopic(a + "×" + b + "=", a * b + "", "整十数乘法");
                break;
            case 1:
                b = Random.Range(1, 10) * 10;
                a = Random.Range(1, 10) * 10;
                // The dividend is a product, so the quotient is exactly a.
                SetTopic(a * b + "÷" + b + "=", a + "", "整十数除法");
                break;
            case 10:
                a = Random.Range(1, 51);
                b = Random.Range(2, 10);
                c = Random.Range(2, 10);
                // The answer follows multiplication before addition: 7+3×4 gives 19.
                SetTopic(a + "+" + b + "×" + c + "=", a + b * c + "", "先乘后加");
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
                b = Random.Range(10, 100);
                SetTopic(a + "×" + b + "=", a * b + "", "三位数乘两位数");
                break;
            case 1:
                b = Random.Range(11, 100);
                a = Random.Range(2, 31);
                SetTopic(a * b + "÷" + b + "=", a + "", "除数是两位数");
                break;
            case 10:
                // decimal keeps the sums exact. For example, 3.45 + 2.7 gives 6.15 with no binary
                // rounding.
                decimal x = Random.Range(100, 1000) / 100m;
                decimal y = Random.Range(10, 100) / 10m;
                SetTopic(Format(x) + "+" + Format(y) + "=", Format(x + y), "小数加法");
                break;
            case 11:
                x = Random.Range(50, 100) / 10m;
                // x runs from 5.0 to 9.9 and y from 1.00 to 4.99, so the difference is at least
                // 0.01.
                y = Random.Range(100, 500) / 100m;
                SetTopic(Format(x) + "-" + Format(y) + "=", Format(x - y), "小数减法");
                break;
        }
    }

    //单位换算, 第2章是单元测试
    private void ConversionMethod(int index)
    {
        int n = Random.Range(1, 10);
        switch (index)
        {
            case 0:
                bool hectare = Random.Range(0, 2) == 0;
                SetTopic(n + (hectare ? "公顷" : "平方千米") + "=", n * (hectare ? 10000 : 100) + "", "面积单位");
                rihgtData = hectare ? "平方米" : "公顷";
                break;
            case 1:
                SetTopic(n + "吨=", n * 1000 + "", "质量单位");
                rihgtData = "千克";
                break;
            case 2:
                // The unit-test chapter picks chapter 0 or 1 at random for each question.
                ConversionMethod(Random.Range(0, 2));
                break;
        }
    }

    //强化练习: 运算定律, 第2章是单元测试
    private void PowerMethod(int index)
    {
        int a, b;
        switch (index)
        {
            case 0:
                a = Random.Range(11, 90);
                b = Random.Range(11, 100);
                // a and 100 − a add up to 100, so the answer is 100 + b. For example, 37+58+63
                // gives 158.
                SetTopic(a + "+" + b + "+" + (100 - a) + "=", 100 + b + "", "加法运算定律");
                break;
            case 1:
                bool pair = Random.Range(0, 2) == 0;
                b = Random.Range(11, 100);
                // Pairs 25 with 4 or 125 with 8 around b. For example, 25×46×4 gives 4600.
                SetTopic((pair ? 25 : 125) + "×" + b + "×" + (pair ? 4 : 8) + "=", b * (pair ? 100 : 1000) + "", "乘法运算定律");
                break;
            case 2:
                PowerMethod(Random.Range(0, 2));
                break;
        }
    }

    private string Format(decimal d)
    {
        // Going through double drops trailing zeros, so 1.20 becomes "1.2". The decimal separator
        // follows the current culture.
        return ((double)d).ToString();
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

    /// <summary>
    /// 强化练习的打印 (Utils.myCalTye 为 Billing)
    /// </summary>
    public string CerateTopicInfoBiling(int index, int num)
    {
        return CerateTopicInfo(index, num);
    }
}
