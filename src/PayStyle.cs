/// <summary>
/// This records where a purchase began. PowerChooseWhichOne stores CHOOSE in Utils.payInCompute.
/// </summary>
public enum PayStyle
{
    CHOOSE,     //章节选择时购买
    PRINT       //打印时购买
}
