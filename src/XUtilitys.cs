/*
 * Looks up item icon names from a lazily loaded item table and turns small integers into Chinese
 * numerals.
 */
using System.Collections.Generic;

public class XUtilitys
{
    private static List<ItemTables> itemTables = new List<ItemTables>();

    public static string ItemTablesSprite(int id)
    {
        string iconstr = string.Empty;
        // Loads on first use; if the table comes back empty, each call loads it again.
        if (itemTables.Count == 0)
        {
            itemTables = TableFileReader.Instance.LoadToBean<ItemTables>(null);
        }
        // The whole list is scanned, so with duplicate ids the last match's picture wins; an id
        // not found gives an empty string.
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
        string numeral = string.Empty;

        // Only 1 to 10 map; 0, negatives and 11 or more give an empty string.
        switch (num)
        {
            case 1:
                numeral = "一";
                break;
            case 2:
                numeral = "二";
                break;
            case 3:
                numeral = "三";
                break;
            case 4:
                numeral = "四";
                break;
            case 5:
                numeral = "五";
                break;
            case 6:
                numeral = "六";
                break;
            case 7:
                numeral = "七";
                break;
            case 8:
                numeral = "八";
                break;
            case 9:
                numeral = "九";
                break;
            case 10:
                numeral = "十";
                break;
        }

        return numeral;
    }
}
