public static class XLabelUtils
{
    /// <summary>
    /// Maps a label code "1001" to "1011" to its display name; any other code gives an empty
    /// string.
    /// </summary>
    public static string LabelType(string str)
    {
        string tyeps = string.Empty;
        switch (str)
        {
            case "1001":
                tyeps = "简单";
                break;
            case "1002":
                tyeps = "中等";
                break;
            case "1003":
                tyeps = "噩梦";
                break;
            case "1004":
                tyeps = "跑酷";
                break;
            case "1005":
                tyeps = "剧情";
                break;
            case "1006":
                tyeps = "限时过关";
                break;
            case "1007":
                tyeps = "极限操作";
                break;
            case "1008":
                tyeps = "解密";
                break;
            case "1009":
                tyeps = "自动";
                break;
            case "1010":
                tyeps = "步步惊心";
                break;
            case "1011":
                tyeps = "美轮美奂";
                break;
        }

        return tyeps;
    }
}
