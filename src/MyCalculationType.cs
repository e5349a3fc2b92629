/// <summary>
/// Members are numbered 0 to 5 in declaration order, so inserting one shifts the values of those
/// after it.
/// </summary>
public enum MyCalculationType
{
    VerticalCalculationType,    //口算
    Written,                    //笔算
    Conversion,                 //单位换算
    Billing,                    //强化练习(付费)
    Measure,
    Volume
}
