using System.Collections.Generic;

public class XUtilitys
{
    private static List<ItemTables> itemTables = new List<ItemTables>();

    /// <summary>
    /// Loads the item table on first use; if several rows share the id, the last one wins. A
    /// missing id gives an empty string.
    /// </summary>
    public static string ItemTablesSprite(int id)
    {
        string iconstr = string.Empty;
        if (itemTables.Count == 0)
        {
            itemTables = TableFileReader.Instance.LoadToBean<ItemTables>(null);
        }
        for (int i = 0; i < itemTables.Count; i++)
        {
            if (itemTables[i].id == id)
            {
                iconstr = itemTables[i].ItemPicture;
            }
        }
        if (iconstr == string.Empty)
        {
            iconstr = string.Empty;
        }
        return iconstr;
    }


    //将阿拉伯的"1"转变成汉字的"一"
    public static string NumberConversion(int num)
    {
        string strstr = string.Empty;

        switch (num)
        {
            case 1:
                strstr = "一";
                break;
            case 2:
                strstr = "二";
                break;
            case 3:
                strstr = "三";
                break;
            case 4:
                strstr = "四";
                break;
            case 5:
                strstr = "五";
                break;
            case 6:
                strstr = "六";
                break;
            case 7:
                strstr = "七";
                break;
            case 8:
                strstr = "八";
                break;
            case 9:
                strstr = "九";
                break;
            case 10:
                strstr = "十";
                break;
        }

        return strstr;
    }
}
