/*
 * Requires the pointer to stay pressed on the button for holdDuration before calling LightTheSky
 * on the upgrade manager. A coroutine fills the slider using unscaled time, so the hold still
 * works while timeScale is 0. Releasing or leaving the button before completion stops the
 * coroutine and empties the slider, while a completed hold leaves it full. The manager falls back
 * to the singleton instance, both in Awake and again at completion.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HoldButtonProgress_Script : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>
    /// The minimum keeps the elapsed / holdDuration division away from zero.
    /// </summary>
    [SerializeField, Min(0.01f)] private float holdDuration = 1.5f;
    [SerializeField] private Slider progressSlider;
    [SerializeField] private UpgadeManager_Script upgradeManager;

    private Coroutine holdRoutine;
    private bool completed;

    private void Awake()
    {
        if (upgradeManager == null)
        {
            upgradeManager = UpgadeManager_Script.Instance;
        }

        SetProgress(0f);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!IsButtonInteractable())
        {
            return;
        }

        // Clearing completed lets a cancel of this new press reset the slider.
        completed = false;

        // Only one hold coroutine runs at a time.
        if (holdRoutine != null)
        {
            StopCoroutine(holdRoutine);
        }

        holdRoutine = StartCoroutine(HoldRoutine());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CancelHold();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CancelHold();
    }

    private System.Collections.IEnumerator HoldRoutine()
    {
        float elapsed = 0f;

        while (elapsed < holdDuration)
        {
            // Unscaled delta time keeps progress moving when the game is paused.
            elapsed += Time.unscaledDeltaTime;
            SetProgress(elapsed / holdDuration);
            yield return null;
        }

        SetProgress(1f);
        completed = true;
        holdRoutine = null;

        if (upgradeManager == null)
        {
            upgradeManager = UpgadeManager_Script.Instance;
        }

        if (upgradeManager != null)
        {
            upgradeManager.LightTheSky();
        }
    }

    private void CancelHold()
    {
        if (holdRoutine != null)
        {
            StopCoroutine(holdRoutine);
            holdRoutine = null;
        }

        // After a completed hold, the slider stays full instead of resetting.
        if (!completed)
        {
            SetProgress(0f);
        }
    }

    private bool IsButtonInteractable()
    {
        Button button = GetComponent<Button>();
        // An object without a Button counts as interactable.
        return button == null || button.interactable;
    }

    private void SetProgress(float value)
    {
        if (progressSlider != null)
        {
            // SetValueWithoutNotify changes the slider without firing its onValueChanged
            // listeners.
            progressSlider.SetValueWithoutNotify(Mathf.Clamp01(value));
        }
    }
}
