/*
 * Fades a TMP text in, holds it fully visible, fades it out, then deactivates its GameObject. The
 * sequence starts on enable by default, or through PlaySequence, which restarts one already
 * running. Only alpha changes; the color channels come from the color captured when the text is
 * first fetched. Disabling the object stops a running sequence.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(TMP_Text))]
public class TextFadeSequence_Script : MonoBehaviour
{
    /// <summary>
    /// Zero durations are allowed: FadeTo then jumps straight to the target, and the hold is
    /// skipped.
    /// </summary>
    [SerializeField, Min(0f)] private float fadeInDuration = 0.01f;
    [SerializeField, Min(0f)] private float fullyVisibleDuration = 0.5f;
    [SerializeField, Min(0f)] private float fadeOutDuration = 1f;
    [SerializeField] private bool playOnEnable = true;

    private TMP_Text text;
    private Color originalColor;
    private Coroutine fadeRoutine;

    private void Awake()
    {
        text = GetComponent<TMP_Text>();
        originalColor = text.color;
    }

    private void OnEnable()
    {
        if (playOnEnable)
        {
            PlaySequence();
        }
    }

    private void OnDisable()
    {
        if (fadeRoutine != null)
        {
            StopCoroutine(fadeRoutine);
            fadeRoutine = null;
        }
    }

    public void PlaySequence()
    {
        // Awake may not have run yet if this is called while the object is inactive, so the text
        // is fetched here.
        if (text == null)
        {
            text = GetComponent<TMP_Text>();
            originalColor = text.color;
        }

        if (fadeRoutine != null)
        {
            StopCoroutine(fadeRoutine);
        }
        // The object must be active to start a coroutine on it.
        gameObject.SetActive(true);
        fadeRoutine = StartCoroutine(FadeSequence());
    }

    private IEnumerator FadeSequence()
    {
        SetAlpha(0f);

        yield return FadeTo(1f, fadeInDuration);
        yield return WaitForDuration(fullyVisibleDuration);
        yield return FadeTo(0f, fadeOutDuration);

        SetAlpha(0f);
        fadeRoutine = null;
        // Deactivating runs OnDisable, which finds fadeRoutine already null and does nothing.
        gameObject.SetActive(false);
    }

    private IEnumerator FadeTo(float targetAlpha, float duration)
    {
        // Fades start from the current alpha, which is 0 at the start of the sequence because of
        // the SetAlpha(0) before the fade-in.
        float startAlpha = text.color.a;

        if (duration <= 0f)
        {
            SetAlpha(targetAlpha);
            yield break;
        }

        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // With duration 1 and elapsed 0.25, a 0-to-1 fade sets alpha 0.25; Lerp clamps past
            // the end.
            SetAlpha(Mathf.Lerp(startAlpha, targetAlpha, elapsed / duration));
            yield return null;
        }

        // Sets the exact target once the loop exits.
        SetAlpha(targetAlpha);
    }

    private IEnumerator WaitForDuration(float duration)
    {
        if (duration <= 0f)
        {
            yield break;
        }

        yield return new WaitForSeconds(duration);
    }

    private void SetAlpha(float alpha)
    {
        Color color = originalColor;
        // Clamped so alpha stays within 0 to 1 whatever value is passed.
        color.a = Mathf.Clamp01(alpha);
        text.color = color;
    }
}
