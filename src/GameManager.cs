/*
 * Drives the main menu. Start logs the launch, shows the banner and starts an endless
 * button-rocking animation, and the buttons switch panels, open links or quit. Starting a level
 * swaps screen1 for the loading screen2, logs an interstitial, spins the loading icon, hides the
 * banner, resets PlayerPrefs and then loads the chosen scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    /*
     * Цель скрипта: Управление всей игрой
     */

	public GameObject screen1;
	public GameObject screen2;

	public GameObject panelMainMenu;
	public GameObject panelModes;
	public GameObject panelSettings;
	
	public GameObject buttonRN;
	public GameObject buttonRTSM;

    public Image loadImage;     //Иконка загрузки

    public Text loadingText;    //Текст загрузки

    private float value;

    #region методы
    void Start(){

		Analytics.instance.LogEvent("StarApp", "App is started");

		value = 0.0f;
        AdsManager.instance.ShowBanner();
        StartCoroutine(StartAnimation());
	}

    //Кнопка вернуться в Главное меню
	public void ButtonBack(){
		panelModes.SetActive(false);
		panelMainMenu.SetActive(true);

	}

    //Кнопка в выбор режима игры
    public void ButtonModes(){
		panelMainMenu.SetActive(false);
		panelModes.SetActive(true);
	}

    //Кнопка настроек
	public void ButtonSettings(){
		if (panelSettings.active == true) {
			panelSettings.SetActive (false);
		} else {
			panelSettings.SetActive(true);
		}
	}

    //кнопка выхода
    public void ButtonQuit(){
		Application.Quit();
	}

    //кнопка рейтинга
    public void ButtonRate(){

	}

    //кнопка перейти к соцу
    public void ButtonVK(){

	}

    //кнопка перейти на YouTube
    public void ButtonYouTube(string link){
		Application.OpenURL(link);
	}

    //кнопка запуска игры
    public void ButtonStartLevel(int buildIndex){

		screen1.SetActive(false);
		screen2.SetActive (true);

		AdsManager.instance.ShowInterstitial();

		StartCoroutine (Loading ());

		AdsManager.instance.HideBanner();

		// DeleteAll erases every saved key, including the Food, Water and per-item counts that
		// QuestObjectsManager and SaveSystem use, so each level starts from an empty save. NewGame
		// must be set after this call or it would be erased too.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("NewGame", 1);		//Определяем, новая ли игра
		
		SceneManager.LoadSceneAsync(buildIndex);
    }

    //кнопка перехода к другой игре
	public void ButtonMoreGames (string bundleId){
		Application.OpenURL("market://details?id=" + bundleId);
	}
    #endregion

    #region корутины
    //Корутины для загрузки
    //Загрузка игры
    IEnumerator Loading (){

		Analytics.instance.LogEvent("LoadingStart", "Start of process of loading");

		loadingText.gameObject.PunchScale(new Vector3(0.3f,0.3f,0.0f), 1.0f, 0);
		// The rotation tween loops without end, so the icon keeps spinning during the asynchronous
		// load even after this coroutine's one-second wait ends.
		iTween.RotateBy (loadImage.gameObject, iTween.Hash( "z", -360, "looptype" , iTween.LoopType.loop, "speed", 3));

        yield return new WaitForSeconds(1);
    }

    //Анимация
    IEnumerator StartAnimation() {
		iTween.RotateTo (buttonRN, new Vector3(0, 0, -8), 3);
		iTween.RotateTo(buttonRTSM, new Vector3(0, 0, -8), 3);

        yield return new WaitForSeconds(0.8f);
        iTween.RotateTo(buttonRN, new Vector3(0, 0, 8), 3);
		iTween.RotateTo(buttonRTSM, new Vector3(0, 0, 8), 3);
        yield return new WaitForSeconds(0.8f);
        // Restarts itself after each 1.6-second swing from -8 to 8 degrees, so the two buttons
        // keep rocking until this object is disabled or destroyed.
        StartCoroutine(StartAnimation());

    }
    #endregion
}
