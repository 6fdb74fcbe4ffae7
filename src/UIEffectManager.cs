using UnityEngine;

/// <summary>
/// The HUD's effects: an effect that flies from the centre of the screen to a control and goes out.
/// </summary>
public class UIEffectManager : MonoBehaviour
{
    public static UIEffectManager Instacne;
    public GameObject effect;

    private void Awake()
    {
        Instacne = this;
        effect.SetActive(false);
    }

    public void MoveEffect(RectTransform target)
    {
        RectTransform fly = effect.GetComponent<RectTransform>();
        fly.position = transform.position;
        effect.SetActive(true);
        Vector3 from = fly.position;
        StartCoroutine(HTimer.InTimingPa(0.5f, t => fly.position = Vector3.Lerp(from, target.position, t / 0.5f), () => effect.SetActive(false)));
    }
}
