/*
 * Once a second, shows the time left until a fixed date in a UI text as days, hours, minutes and
 * seconds, and hides the text once that date has passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClockCountDown : MonoBehaviour
{
    public Text text;
    float totalSeconds;
    float days;
    float hours;
    float minutes;
    float seconds;

    DateTime date = new DateTime(2017, 12, 31, 23, 59, 59);
    void Start()
    {
        // Wait is called by name, first at once and then every second.
        InvokeRepeating("Wait", 0, 1);
    }

    void Wait()
    {
        totalSeconds = (float)(date - DateTime.Now).TotalSeconds;
        if (totalSeconds > 0)
        {
            days = Mathf.FloorToInt(totalSeconds / (60f * 60f * 24f));
            hours = Mathf.FloorToInt((totalSeconds - (days * 24f * 60f * 60f)) / (60f * 60f));
            minutes = Mathf.FloorToInt((totalSeconds % (60 * 60 * 24) % (60 * 60)) / 60);
            seconds = Mathf.FloorToInt((totalSeconds % (60 * 60 * 24) % (60 * 60) % 60));
            text.text = string.Empty + string.Format("{0:0}d {1:00}H:{2:00}M:{3:00}", days, hours, minutes, seconds);
        }
        else
        {
            text.gameObject.SetActive(false);
        }

    }
}
