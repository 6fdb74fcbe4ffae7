using UnityEngine;

/// <summary>
/// Pages laid side by side under it; Move shows the page of that index.
/// </summary>
public class UIViewPager : MonoBehaviour
{
    public int currentPage;

    public void Move(int page)
    {
        currentPage = page;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == page);
        }
    }
}
