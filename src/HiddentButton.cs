/*
 * Opens the "Canvas_AllLevel" window when its Button is clicked three times within a three-second
 * window that starts at the first click.
 */
using UnityEngine;

using UnityEngine.UI;

public class HiddentButton : MonoBehaviour
{

    public int ID = 1;


    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    // Update is called once per frame
    void Update()
    {

    }

    int clickCount = 0;

    public void OnClick()
    {
        // Only the first click of a burst starts the timer, and the count goes back to zero when
        // it fires. A fourth or fifth click inside the window does not reopen anything, because
        // the count is then past three.
        if (clickCount==0)
        {
            StartCoroutine(HTimer.Timing(3f, () =>
           {
               clickCount = 0;
           }));
        }
        clickCount++;
        if (clickCount == 3)
        {
            HWindowManager.Instance.GetWindow("Canvas_AllLevel").Display();
        }
    }
}
