/// <summary>
/// Turns a numeric code string from 1001 to 1011 into its Chinese label name through one switch;
/// unlisted codes give an empty string.
/// </summary>
public static class XLabelUtils
{
    public static string LabelType(string code)
    {
        // Empty string is the result for every code not matched below, including null, since a C#
        // string switch on null matches no case.
        string labelName = string.Empty;
        switch (code)
        {
            case "1001":
                labelName = "简单";
                break;
            case "1002":
                labelName = "中等";
                break;
            case "1003":
                labelName = "噩梦";
                break;
            case "1004":
                labelName = "跑酷";
                break;
            case "1005":
                labelName = "剧情";
                break;
            case "1006":
                labelName = "限时过关";
                break;
            case "1007":
                labelName = "极限操作";
                break;
            case "1008":
                labelName = "解密";
                break;
            case "1009":
                labelName = "自动";
                break;
            case "1010":
                labelName = "步步惊心";
                break;
            case "1011":
                labelName = "美轮美奂";
                break;
        }

        return labelName;
    }
}
