/*
 * Holds sprites from Resources/Texture/LabelPicture in public fields and hands them out by index
 * or code. Start loads every field from Resources, replacing anything set in the inspector, so
 * lookups before Start return the inspector values or null. The index lookups fall back to the
 * first sprite of their group, while the code lookup falls back to null; XResourcesUtils offers
 * the same lookups but loads on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class XResource : MonoBehaviour
{

    /// <summary>
    /// Frame sprites for indexes 0 to 3, returned by LabelPictureFrame.
    /// </summary>
    public Sprite LabelPictureFrame0;
    public Sprite LabelPictureFrame1;
    public Sprite LabelPictureFrame2;
    public Sprite LabelPictureFrame3;
    //=========================================
    public Sprite LabelPicture0;
    public Sprite LabelPicture1;
    public Sprite LabelPicture2;
    public Sprite LabelPicture3;
    //==========================================
    public Sprite Picture1004;
    public Sprite Picture1005;
    public Sprite Picture1006;
    public Sprite Picture1007;
    public Sprite Picture1008;
    public Sprite Picture1009;
    public Sprite Picture1010;
    public Sprite Picture1011;


    void Start()
    {
        // Resources.Load gives null when no sprite exists at the path, so a missing file leaves
        // its field null instead of failing.
        LabelPictureFrame0 = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPictureFrame0");
        LabelPictureFrame1 = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPictureFrame1");
        LabelPictureFrame2 = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPictureFrame2");
        LabelPictureFrame3 = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPictureFrame3");

        LabelPicture0 = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPicture0");
        LabelPicture1 = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPicture1");
        LabelPicture2 = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPicture2");
        LabelPicture3 = Resources.Load<Sprite>("Texture/LabelPicture/" + "LabelPicture3");

        Picture1004 = Resources.Load<Sprite>("Texture/LabelPicture/" + "1004");
        Picture1005 = Resources.Load<Sprite>("Texture/LabelPicture/" + "1005");
        Picture1006 = Resources.Load<Sprite>("Texture/LabelPicture/" + "1006");
        Picture1007 = Resources.Load<Sprite>("Texture/LabelPicture/" + "1007");
        Picture1008 = Resources.Load<Sprite>("Texture/LabelPicture/" + "1008");
        Picture1009 = Resources.Load<Sprite>("Texture/LabelPicture/" + "1009");
        Picture1010 = Resources.Load<Sprite>("Texture/LabelPicture/" + "1010");
        Picture1011 = Resources.Load<Sprite>("Texture/LabelPicture/"+ "1011");
    }

    public Sprite LabelPictureFrame(int index)
    {
        // Index 0 is the default, so an index outside 0 to 3, such as 7 or -1, returns frame 0.
        Sprite sprite = LabelPictureFrame0;

        switch (index)
        {
            case 0:
                sprite = LabelPictureFrame0;
                break;
            case 1:
                sprite = LabelPictureFrame1;
                break;
            case 2:
                sprite = LabelPictureFrame2;
                break;
            case 3:
                sprite = LabelPictureFrame3;
                break;
        }

        return sprite;
    }

    public Sprite LabelPicture(int index)
    {
        // Same fallback as the frame lookup: any index outside 0 to 3 returns picture 0.
        Sprite sprite = LabelPicture0;

        switch (index)
        {
            case 0:
                sprite = LabelPicture0;
                break;
            case 1:
                sprite = LabelPicture1;
                break;
            case 2:
                sprite = LabelPicture2;
                break;
            case 3:
                sprite = LabelPicture3;
                break;
        }

        return sprite;
    }

    public Sprite LabelType(string code)
    {
        // Null stays the result for unlisted codes, including 1001 to 1003, which XLabelUtils does
        // name.
        Sprite sprite = null;
        switch (code)
        {
            case "1004":
                sprite = Picture1004;
                break;
            case "1005":
                sprite = Picture1005;
                break;
            case "1006":
                sprite = Picture1006;
                break;
            case "1007":
                sprite = Picture1007;
                break;
            case "1008":
                sprite = Picture1008;
                break;
            case "1009":
                sprite = Picture1009;
                break;
            case "1010":
                sprite = Picture1010;
                break;
            case "1011":
                sprite = Picture1011;
                break;
        }

        return sprite;
    }

}
