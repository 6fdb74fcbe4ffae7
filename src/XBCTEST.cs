using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Test script: one button hides the target object and the other shows it again.
/// </summary>
public class XBCTEST : MonoBehaviour
{
    public GameObject gameObject;
    public Button button;
    public Button button11;
    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
        button11.onClick.AddListener(() =>
        {
            gameObject.SetActive(true);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
