using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Globalization;

public class GameCanvas : MonoBehaviour {

    /*
     * Цель скрипта: Управление канвасом в игре-шутере
     */

	public GameObject panelGameOver;
	public Text textTimer;		//Текст таймера
	public Text textTake;		//Текст "Возьми"
	public AudioSource aSource;
	public AudioClip aClip;

    /// <summary>
    /// Counts down every frame and keeps going below zero; only the first crossing triggers game
    /// over.
    /// </summary>
    public float timeLeft = 60.0f;		//Переменная, в которой мы передаем лимит по времени
    private bool gameNotOver = true;

	void Start(){
		StartCoroutine(DisplayTimer());		//Вызываем DisplayTimer методом корутин.
	}

	// Update is called once per frame
	void Update () {

        //Чтение времени
        timeLeft -= Time.deltaTime;

        //Проверка на конец игры
        if (timeLeft < 0 && gameNotOver) {
            // The flag is cleared before GameOver so that the panel and sound start only once, not
            // on every frame after time runs out.
            gameNotOver = false;
            GameOver();
        }

    }

    //Кнопка возрождения
    public void ButtonEndGameRevive() {
        Analytics.instance.LogEvent("ShowAds", "Revive");
        AdsManager.instance.ShowNonScip();
    }

    //Кнопка рейтинга
    public void ButtonRate() {

    }

    //Кнопка возврата в меню
	public void ButtonEndGameBack() {
        Analytics.instance.LogEvent("ShowAds", "GameOverNonscip");
        AdsManager.instance.ShowNonScip();
        // The scene loads straight after the ad call, with nothing that waits for the ad to
        // finish.
        SceneManager.LoadScene(0);
	}

	private void GameOver(){
		panelGameOver.SetActive(true);
		aSource.clip = aClip;
		aSource.volume = 0.7f;
		aSource.Play();
	}

	/// <summary>
	/// Shows whole seconds by cutting the invariant-culture text at the dot, e.g. 42.73 becomes
	/// "42". Each pass starts a new copy of itself after a second, so the loop runs until the
	/// object is destroyed.
	/// </summary>
	IEnumerator DisplayTimer (){

		//Подготавливаем текст таймера
		string timeText = timeLeft.ToString(CultureInfo.InvariantCulture);
		// Invariant culture guarantees a dot rather than a comma as the decimal separator, so this
		// search works on every device locale.
		int index = timeText.IndexOf(".");                
		if (index > 0){
			timeText = timeText.Remove(index);
		}
		
		textTimer.text = timeText;		//Обавляем в текст подготовленные цифты

		//Анимация скейла текста
		textTake.gameObject.PunchScale (new Vector3 (0.3f, 0.3f, 0.3f), 1f, 0f);

        //Ворйна
        yield return new WaitForSeconds(1f);

        //Запуск напряида
        StartCoroutine(DisplayTimer());
    }
}
