/*
 * Shared base for league screen effects. _action turns the background effect on, waits half a
 * second, then shows its sprite and the guideline. _wait yields frames until waitTime has elapsed
 * and re-reads waitTime each frame, so Skip setting it to 0 ends a running wait on the next frame.
 */
using UnityEngine;
using System.Collections;

public class LeagueTopEffect : MonoBehaviour
{
    public GameObject efBackground;		// 背景エフェクト
    public GameObject efGuideline;		// ガイドラインエフェクト

    protected bool isSkipped = false;
    protected float waitTime = 0f;

    protected IEnumerator _action()
    {
        // If the background is already active, nothing is shown or waited for.
        if (!efBackground.activeSelf)
        {
            efBackground.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            efBackground.GetComponent<UISprite>().enabled = true;
            efGuideline.SetActive(true);
        }
    }

    protected virtual void Skip()
    {
        isSkipped = true;
        waitTime = 0f;
    }

    protected IEnumerator _wait()
    {
        for (float delta = 0f; delta < waitTime; delta += Time.deltaTime)
        {
            yield return null;
        }
    }
}
