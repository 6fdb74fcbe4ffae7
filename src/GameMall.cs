using UnityEngine.UI;
using UnityEngine;

public class GameMall : MonoBehaviour {

    public UIViewPager uIViewPager;
    public Button button_Lfet;
    public Button button_Right;
    public Text pagination;

    private int maxNumber;
    private int page;
    private int pageCount = 4;

    // Use this for initialization
    void Start () {

        // Draws the label once before any click, so the first page reads "1/4".
        ShowPagination();
        button_Lfet.onClick.AddListener(Button_LfetListener);
        button_Right.onClick.AddListener(Button_RightListener);
    }

    void Button_LfetListener()
    {
        page = Mathf.Clamp(page - 1, 0, pageCount - 1);
        // The pager moves first and the label is redrawn after, so both show the same index.
        uIViewPager.Move(page);
        ShowPagination();
    }

    void Button_RightListener()
    {
        page = Mathf.Clamp(page + 1, 0, pageCount - 1);
        uIViewPager.Move(page);
        ShowPagination();
    }

    void ShowPagination () {

        // Page index is zero-based, so index 0 shows as "1/4"; the total is the fixed pageCount,
        // not maxNumber.
        pagination.text = page+1+"/"+pageCount;
    }
}
