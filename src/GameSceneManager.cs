using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CnControls;

/// <summary>
/// Runs the scavenging scene: items are carried in hands up to a weight limit, then counted when
/// they are put into the shelter.
/// </summary>
public class GameSceneManager : MonoBehaviour {

    /*
     * Цель скрипта: Управление сценой 2_Builings
     */


	//Свойства
	public GameObject shelter;
	public Text textItems;		//Текст, который обозначает количество предметов
	public Text textMission;
	public Text textMessage;	//Текст вспылвающего сообщения
	public AudioClip clipMessage;
	public AudioClip clipGrab;
	public AudioClip clipPut;

	//Переменные
	private int _items;		//Количество собранных предметов
	private int _itemLimit;		//Лимит предметов
    private int _itemsInHandsNow;   //Предметов в руках сейчас

    public float smooth = 1f;
    private Quaternion targetRotation;

    //Ссылки
    private FastPanelManager _fastPanelManager;
    private SaveSystem _saveSystem;
    private AudioSource _audioSource;
    private int _messagesShown;     //Number of messages shown, so only the latest one clears the text
    private int _soundsPlayed;      //Number of sounds played, so only the latest one clears the clip

    /// <summary>
    /// Items counts every item picked up, including ones still held in the hands.
    /// </summary>
    public int Items {
		get {
			return _items;
		}
		set {
			_items = value;
		}
	}

    [SerializeField] private int _itemsInHandsMax = 4;  //Предметов в руках макс
    /// <summary>
    /// This returns the hand capacity, not the number of items being carried now.
    /// </summary>
    public int ItemsInHands {
        get {
            return _itemsInHandsMax;
        }
    }

	// Use this for initialization
	void Start () {

		_items = 0;
		// The limit is the number of Item objects in the scene at start, so items spawned later
		// are not counted.
		_itemLimit = FindObjectsOfType<Item>().Length;

        _audioSource = GetComponent<AudioSource>();
        _fastPanelManager = FindObjectOfType<FastPanelManager>();
        _saveSystem = FindObjectOfType<SaveSystem>();

		textItems.text = _items + " / " + _itemLimit;

        targetRotation = transform.rotation;

        ClearHands();
        // This wipes every PlayerPrefs key, so progress left by the previous run is lost when this
        // scene starts.
        _saveSystem.Clear();

	}
	
	// Update is called once per frame
	void Update () {

        //Проверка ввода
        if (CnControls.CnInputManager.GetButtonDown ("Put"))
        {
			AddToShelter();
		}
		if (CnControls.CnInputManager.GetButtonDown ("EnterShelter"))
        {
			EnterShelter();
		}

    }

    #region Методы
    //Метод для обновления счётчика
    public void IncreaseItemsCounter() {
        textItems.text = _items + " / " + _itemLimit;        
    }

    //Метод для добавления предмета в руки
    public void AddToHands (Item item){

        // An item fills as many hotbar slots as its weight. With 3 slots taken and a max of 4, a
        // weight-2 item is refused.
        if (item.weight + _itemsInHandsNow <= _itemsInHandsMax)
        {
            for (int i = item.weight; i > 0; i--)
            {
                _fastPanelManager.AddToPanel(item, _itemsInHandsNow);
                _itemsInHandsNow++;
            }

            StartCoroutine(PlaySound(clipGrab));

            _items++;
            // Each pickup adds one under the item's name, and the shelter scene reads those saved
            // keys.
            _saveSystem.AddToQuest(item.name, 1);

            // The item is destroyed only after it has been recorded, because its name is read
            // first.
            Destroy(item.gameObject);
        } else
        {
            StartCoroutine(ShowMessage("Free your hands!", 2f));
        }	
	}

    //Метод для добавления в квесты, очистки рук
    public void AddToShelter(){
		
		// This only refreshes the counter text; _items already went up when the item was picked.
		IncreaseItemsCounter();
		ClearHands ();

        StartCoroutine(PlaySound(clipPut));
	}

	//Метод очищения рук
	public void ClearHands () {
		_itemsInHandsNow = 0;
		_fastPanelManager.ClearPanel();
	}

	//Метод входа в убежище
	public void EnterShelter (){
        Analytics.instance.LogEvent("ShowAds", "Bunker");
        AdsManager.instance.ShowInterstitialOrNonScip();
        // Clearing NewGame tells later scenes that this is a continuing run rather than a fresh
        // start.
        PlayerPrefs.SetInt("NewGame", 0);
        SceneManager.LoadSceneAsync(2);
	}
    #endregion


    #region Корутины
    //Корутины для вывода сообщения на экрн
    private IEnumerator ShowMessage (string messageText, float delay){
		
		Debug.Log (messageText);
		textMessage.text = messageText;
		int message = ++_messagesShown;
        StartCoroutine(PlaySound(clipMessage));

        yield return new WaitForSeconds (delay);

		// A new message shown during the delay stays until its own delay ends.
		if (message == _messagesShown) textMessage.text = null;
	}

    //Звуки
	private IEnumerator PlaySound (AudioClip clip){
		// Calls overlap on one AudioSource, so a new sound cuts off the previous one.
		_audioSource.clip = clip;
		_audioSource.Play();
		int sound = ++_soundsPlayed;
		yield return new WaitForSeconds (clip.length);
		if (sound == _soundsPlayed) _audioSource.clip = null;
	}
    #endregion

}
