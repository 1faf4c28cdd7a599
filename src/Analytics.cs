/*
 * Keeps one persistent Analytics object across scenes and starts a FlurryAnalytics session with
 * propertyID. Other scripts call its three LogEvent overloads through the static instance to send
 * an event with zero or one parameter.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class Analytics : MonoBehaviour {

    /*
     * Цель скрипта: Отправка событий аналитики
     */

    public static Analytics instance;

    public string propertyID = string.Empty;

    /// <summary>
    /// This uses the same single-instance rule as AdsManager. Because instance is set in Awake,
    /// other scripts may use it from their Start in the same scene.
    /// </summary>
    private void Awake () {
        if (instance) {
            DestroyImmediate (gameObject);
        } else {
            DontDestroyOnLoad (gameObject);
            instance = this;
        }
    }

    void Start () {
        FlurryAnalytics.startSession (propertyID, false);
    }

    //Событие без параметров
    public void LogEvent (string title) {
        Debug.Log ("Flurry Analytics - Screen --> " + title);
        FlurryAnalytics.logEvent (title);
    }

    //Событие с параметром
    public void LogEvent (string title, string option) {
        Dictionary<string, string> parameters = new Dictionary<string, string> ();
        // The option string becomes the parameter key, paired with the fixed value NOT_IDENTIFY.
        // For example, LogEvent("ShowAds", "Revive") sends {Revive: NOT_IDENTIFY}.
        parameters.Add (option, "NOT_IDENTIFY");
        Debug.Log ("Flurry Analytics - Screen --> " + title);
        FlurryAnalytics.logEvent (title, parameters);
    }

    //Событие с параметром и комментарием
    public void LogEvent (string title, string option, string comment) {
        Dictionary<string, string> parameters = new Dictionary<string, string> ();
        parameters.Add (option, comment);
        Debug.Log ("Flurry Analytics - Screen --> " + title + parameters);
        FlurryAnalytics.logEvent (title, parameters);
    }
}
