/*
 * Drives the on-screen hearts, coin count and caps. setHeart and setCaps swap each slot's sprite
 * between a filled and an empty version by comparing the slot's 1-based position with the count.
 * setCaps also restarts a slide-in of the caps panel: it resets the timer and enables the
 * component, and Update moves the panel along capCurve until four seconds pass, then disables
 * itself again.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    [Header("Hearts")]
    public Image[] hearts;
    public Sprite yes;
    public Sprite no;

    [Header("Coins")]
    public GameObject objCoins;
    public Text textCoins;

    [Header("Caps")]
    public RectTransform objCaps;
    public Image[] caps;
    public Sprite capYes;
    public Sprite capNo;
    public AnimationCurve capCurve;

    float _tAddCap;
    /// <summary>
    /// Holds a start time, so reading gives seconds since then; setting 0 marks now as the start,
    /// and a positive value moves the start into the future, making the read value negative until
    /// then.
    /// </summary>
    public float tAddCap { get { return Time.time - _tAddCap; } set { _tAddCap = Time.time + value; } }

    void Start()
    {
        // Start puts the panel at its low position and disables Update until setCaps runs.
        objCaps.anchoredPosition = Vector2.down*50;
        enabled = false;
    }

    void Update()
    {
        // Curve output 0 maps to y = -50 (the Start position) and 1 maps to y = 12; for example
        // 0.5 gives -19.
        objCaps.anchoredPosition = Vector2.up * Mathf.Lerp(-50, 12, capCurve.Evaluate(tAddCap));
        if (tAddCap > 4)
        {
            enabled = false;
        }
    }

    public void setHeart(int num)
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            // With num = 2 and three hearts, slots 0 and 1 show yes and slot 2 shows no; a num
            // above the array length fills all of them.
            if (i + 1 <= num)
            {
                hearts[i].sprite = yes;
            }
            else
            {
                hearts[i].sprite = no;
            }
        }
    }

    public void setCoin(int num)
    {
        textCoins.text = num + "x";
    }

    public void setCaps(int num)
    {
        tAddCap = 0;
        enabled = true;
        for (int i = 0; i < caps.Length; i++)
        {
            if (i + 1 <= num)
            {
                caps[i].sprite = capYes;
            }
            else
            {
                caps[i].sprite = capNo;
            }
        }
    }
}
