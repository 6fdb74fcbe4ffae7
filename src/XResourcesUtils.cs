/*
 * Loads sprites straight from Resources on each call, with no caching, from Texture/CommodityUI by
 * name and from Texture/LabelPicture by index or code. Unlike the field-based XResource lookups,
 * indexes outside 0 to 3 and unlisted codes all return null here.
 */
using UnityEngine;

public class XResourcesUtils
{
    public static Sprite ResourcesImage(string SpriteName)
    {
        Sprite sprite = null;

        // Only the exact empty string picks PictureFrame0; null takes the other branch, where
        // concatenation treats it as empty text.
        if (SpriteName == string.Empty)
        {
            sprite = Resources.Load<Sprite>("Texture/CommodityUI/" + "PictureFrame0");
        }
        else
        {
            // A name with no matching sprite makes Resources.Load return null, and that null is
            // returned.
            sprite = Resources.Load<Sprite>("Texture/CommodityUI/" + SpriteName);

        }
        return sprite;
    }

    public static Sprite LabelPictureFrame(int index)
    {
        // Null is kept for any index outside 0 to 3; for example 4 returns null.
        Sprite sprite = null;

        switch (index)
        {
            case 0:
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPictureFrame0");

                break;
            case 1:
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPictureFrame1");

                break;
            case 2:
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPictureFrame2");

                break;
            case 3:
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPictureFrame3");
                break;
        }

        return sprite;
    }

    public static Sprite LabelPicture(int index)
    {
        // As in LabelPictureFrame, an index outside 0 to 3 leaves the result null.
        Sprite sprite = null;

        switch (index)
        {
            case 0:
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPicture0");
                break;
            case 1:
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPicture1");
                break;
            case 2:
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPicture2");
                break;
            case 3:
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPicture3");
                break;
        }

        return sprite;
    }

    public static Sprite LabelType(string code)
    {
        // Only codes 1004 to 1011 load a sprite; "1001" or any other code returns null.
        Sprite sprite = null;
        switch (code)
        {
            case "1004":
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "1004");
                break;
            case "1005":
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "1005");
                break;
            case "1006":
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "1006");
                break;
            case "1007":
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "1007");
                break;
            case "1008":
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "1008");
                break;
            case "1009":
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "1009");
                break;
            case "1010":
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "1010");
                break;
            case "1011":
                sprite = Resources.Load<Sprite>("Texture/LabelPicture/" + "1011");
                break;
        }

        return sprite;
    }
}
