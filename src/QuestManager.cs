/*
 * Runs the shelter screen. It counts days, shows day, food and water from QuestObjectsManager, and
 * on each NextDay advances the crew through PlayersManager, showing the game-over panel once all
 * four are dead. PlayerStatus reads food and water through CheckFood and CheckWater and spends
 * them through OperateFood and OperateWater. Buttons toggle the task board and the home
 * confirmation, return to the menu, or save quest objects and load the shooter scene, logging an
 * ad event on the way.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuestManager : MonoBehaviour {

    /*
     * Цель скрипта: Контроль состоянием убежища
     */

    public GameObject panelLoading;
	public GameObject loadingText;
	public GameObject loadImage;

	public GameObject panelGameOver;
	public float currentFood;
	public float currentWater;

	public Text dayStatus;
	public Text foodStatus;
	public Text waterStatus;
	public Text textGameOverReason;

	[SerializeField] private GameObject _tasksBoard;
    [SerializeField] private GameObject _butTasks;

	[SerializeField] private GameObject _panelHomeConfirmation;

	[SerializeField] private GameObject _buttonShooter;

	[SerializeField] private int _dayCount;

	[SerializeField] private AudioClip _pageScroll;
	private AudioSource _audioSource;

	private PlayersManager _playersManager;
	private QuestObjectsManager _questObjectsManager;

	void Start (){
        StartCoroutine(Animations());
        // UpdateUI can read the stored counts here because QuestObjectsManager loads them in its
        // Awake, and Unity runs every Awake in the scene before any Start.
        _dayCount = 1;
		_audioSource = GetComponent<AudioSource> ();
		_playersManager = FindObjectOfType<PlayersManager> ();
		_questObjectsManager = FindObjectOfType<QuestObjectsManager> ();

		UpdateUI ();
	}

    //Корутины
    IEnumerator Animations(){

        _butTasks.PunchScale(new Vector3(0.3f, 0.3f, 0.3f), 1, 0); //Подпрыгивающая анимация по осям
        _buttonShooter.PunchScale(new Vector3(0.3f, 0.3f, 0.3f), 1, 0); //Подпрыгивающая анимация по осям

        yield return new WaitForSeconds(1f);
        StartCoroutine(Animations());
    }

    //Кнопки
    public void ButtonTasks (){
        _tasksBoard.SetActive(!_tasksBoard.activeSelf);
    }

	public void ButtonHomeConfirmation (){
		_panelHomeConfirmation.SetActive (!_panelHomeConfirmation.activeSelf);
	}

	public void ButtonHome (){
        // In this file only ButtonShooter saves quest objects, and returning home here skips that
        // step.
        ShowAds("Scene3 - Back To Menu");
        SceneManager.LoadScene (0);
	}

	public void ButtonShooter (){
        Analytics.instance.LogEvent("LoadingShooter", "Start of process of loading");
        panelLoading.SetActive (true);
		StartCoroutine (Loading ());
        ShowAds ("3_Shooter");
        // Writes food, water and the active object flags to PlayerPrefs before the scene change
        // starts.
        _questObjectsManager.SaveQuestObjects ();
        SceneManager.LoadSceneAsync("3_Shooter");

    }


    //Методы
    public void UpdateUI (){
		dayStatus.text = "Day: " + _dayCount;
		waterStatus.text = "Water: " + _questObjectsManager._waterLeft;
		foodStatus.text = "Food: " + _questObjectsManager._foodLeft;
	}

	public void BackToGame (){
        _tasksBoard.SetActive(false);
    }

	public void NextDay () {

		_dayCount++;
		UpdateUI();
		dayStatus.gameObject.PunchScale (new Vector3(0.3f,0.3f,0.3f), 1.0f, 0);

		_audioSource.clip = _pageScroll;
		_audioSource.Play ();

		// Because _dayCount starts at 1, an ad is logged on days 4, 8, 12 and so on: after the
		// third NextDay call, then after every fourth call.
		if (_dayCount % 4 == 0) {
            Debug.Log ("Day " + _dayCount);
            ShowAds ("Day " + _dayCount);
		}			

		// Players are advanced before CheckDeath, so a member who dies on this day counts at once.
		_playersManager.NextDay ();
        CheckDeath();

    }

	private void ShowAds (string reason){
        Analytics.instance.LogEvent("ShowAds", reason);
        AdsManager.instance.ShowInterstitial();
    }
		

	//Корутина загрузки
	IEnumerator Loading (){

		loadingText.PunchScale(new Vector3(0.3f,0.3f,0.0f), 1.0f, 0);	//Анимация текста загрузки
		iTween.RotateBy (loadImage, iTween.Hash( "z", -360, "looptype" , iTween.LoopType.loop, "speed", 3));	//Анимация вращения иконки загрузки

        yield return new WaitForSeconds(1);
    }

    //Методы

    //Количество еды
    public int CheckFood() {
        return _questObjectsManager._foodLeft;
    }

    //Количество воды
    public int CheckWater() {
        return _questObjectsManager._waterLeft;
    }

    //Проверка на смерть
    private void CheckDeath() {
        if (_playersManager.CheckAlive())
            GameOver("All crew members are dead!");
    }

    //Добавление количества расходника
    public void OperateFood (int quantity){
		// No bounds are applied to quantity here. PlayerStatus passes -1 only after CheckFood
		// shows at least one left.
		_questObjectsManager._foodLeft += quantity;
		UpdateUI();
	}

	//Добавление воды
	public void OperateWater (int quantity){
		_questObjectsManager._waterLeft += quantity;
		UpdateUI();
	}

    //Конец игры
    private void GameOver(string reason){
        panelGameOver.SetActive(true);
        textGameOverReason.text = reason;
    }
}
