/*
 * Runs a countdown to victory once this object is active. Start shows the player message and
 * timer, sets the enemy spawner's interval and fills the countdown from timeToWin. Each Update
 * subtracts the frame time and shows the remainder as mm:ss. Once the countdown reaches zero,
 * Update hides the timer, shows the victory screen and sets timeScale to 0.
 */
using TMPro;
using UnityEngine;

public class ForgeManager_Script : MonoBehaviour
{

    [SerializeField] TMP_Text timer_text;
    [SerializeField] GameObject victoryScreen;
    [SerializeField] GameObject messageForPlayer;
    [SerializeField] EnemyObjectSpawner enemySpawner;
    [SerializeField] float forgeSpawnInterval;

    public float timeToWin;

    private float remainingTime;

    private void Start()
    {
        messageForPlayer.SetActive(true);
        timer_text.gameObject.SetActive(true);
        enemySpawner.SetSpawnInterval(forgeSpawnInterval);
        ResetCountdown();
    }

    private void Update()
    {
        // The check comes before the subtraction, so the victory branch first runs on the frame
        // after the time reaches zero.
        if (remainingTime <= 0f)
        {
            remainingTime = 0f;
            UpdateTimerText();
            ShowVictoryScreen();
            Time.timeScale = 0f;
            return;
        }

        remainingTime = Mathf.Max(0f, remainingTime - Time.deltaTime);
        UpdateTimerText();
    }

    public void ResetCountdown()
    {
        remainingTime = Mathf.Max(0f, timeToWin);
        UpdateTimerText();
    }

    private void UpdateTimerText()
    {
        if (timer_text == null)
        {
            return;
        }

        // Seconds round up so the display reads 00:00 only at zero; 61.2 seconds remaining shows
        // 01:02.
        int totalSeconds = Mathf.CeilToInt(remainingTime);
        int minutes = totalSeconds / 60;
        int seconds = totalSeconds % 60;

        timer_text.text = $"{minutes:00}:{seconds:00}";
    }

    private void ShowVictoryScreen()
    {
        timer_text.gameObject.SetActive(false);
        victoryScreen.SetActive(true);
    }
}
