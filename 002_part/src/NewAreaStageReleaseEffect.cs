/*
 * Shows a sparkle child for a released banner. Each Release method points the child's
 * TweenPosition from a banner-specific start to the origin and then activates the child; Reset
 * hides it again.
 */
using UnityEngine;

public class NewAreaStageReleaseEffect : MonoBehaviour
{

    private GameObject kirakiraEffect;


    void Awake()
    {
        // Found by the path NewAreaStageRelease/Kirakira, the child starts hidden until a Release
        // method runs.
        kirakiraEffect = transform.Find("NewAreaStageRelease").Find("Kirakira").gameObject;
        kirakiraEffect.SetActive(false);
    }

    public void ReleaseHighBanner()
    {
        TweenPosition tween = kirakiraEffect.GetComponent<TweenPosition>();
        // The starts differ only in y: 0.1 here, -0.45 for middle banners and -0.65 for cup stage
        // middle banners, all at z 3.
        tween.from = new Vector3(0.0f, 0.1f, 3);
        tween.to   = new Vector3(    0,    0, 0);
        PlayEffect();
    }

    public void ReleaseMiddleBanner()
    {
        TweenPosition tween = kirakiraEffect.GetComponent<TweenPosition>();
        tween.from = new Vector3(0.0f, -0.45f, 3);
        tween.to   = new Vector3(   0,   0, 0);
        PlayEffect();
    }

    public void ReleaseCupStageMiddleBanner()
    {
        TweenPosition tween = kirakiraEffect.GetComponent<TweenPosition>();
        tween.from = new Vector3(0.0f, -0.65f, 3);
        tween.to   = new Vector3(   0,   0, 0);
        PlayEffect();
    }

    public void Reset()
    {
        kirakiraEffect.SetActive(false);
    }

    private void PlayEffect()
    {
        kirakiraEffect.SetActive(true);
    }

    private void StopEffect()
    {
        kirakiraEffect.GetComponent<TweenPosition>().Reset();
        kirakiraEffect.SetActive(false);
    }
}
