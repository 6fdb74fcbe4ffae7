/*
 * Holds a static reference to the main canvas, set in Awake, and exposes its GraphicRaycaster to
 * other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICanvansMain : MonoBehaviour
{
    public static UICanvansMain Instance;
    public GraphicRaycaster graphicRaycaster;
    
    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
