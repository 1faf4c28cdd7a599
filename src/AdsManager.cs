/*
 * Keeps one persistent AdsManager across scene loads. Each ad command only logs a ShowAds event
 * through Analytics.instance, labelled with the ad kind, and ShowBanner also prints to the
 * console.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour {

    /*
     * Цель скрипта: Показ рекламы
     */

    public static AdsManager instance;

    [SerializeField] private string _adsKey;

    /// <summary>
    /// The first copy to wake becomes instance and survives scene loads. Any later copy destroys
    /// its whole GameObject at once, so callers reach the first one.
    /// </summary>
    private void Awake () {
        if (instance) {
            DestroyImmediate (gameObject);        
        } else{
           DontDestroyOnLoad (gameObject);
           instance = this;
        }
    }

    void Start()
    {
        Debug.Log("init");
    }

    #region Команды для показа
    public void ShowInterstitial (){
        Analytics.instance.LogEvent("ShowAds", "Interstitial");
    }

    public void ShowNonScip(){
        Analytics.instance.LogEvent("ShowAds", "Non-Scip");
    }

    public void ShowInterstitialOrNonScip()
    {
        Analytics.instance.LogEvent("ShowAds", "Interstitial or Non-Scip");
    }
    #endregion

    #region Баннер
    //Показ баннера
    public void ShowBanner (){
        
        Analytics.instance.LogEvent("ShowAds", "ShowBanner");

        Debug.Log("Show Banner");       
    }

    //Скрытие баннера
    public void HideBanner (){
        Analytics.instance.LogEvent("ShowAds", "HideBanner");
    }
    #endregion
}
