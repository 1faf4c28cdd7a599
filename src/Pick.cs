using UnityEngine;
using CnControls;

public class Pick : MonoBehaviour {

    public Transform gunEnd;    //Хитбокс пистолета

    private Camera _fpsCam;
	private float _nextFire;

	public float fireRate = 0.25f;
	public float weaponRange = 3f;		//Дальность рука

	private GameCanvas _gameCanvas;
	private GameSceneManager _gameSceneManager;
	private FastPanelManager _fastPanelManager;

	/// <summary>
	/// This field is not read anywhere in this class.
	/// </summary>
	private WaitForSeconds _shotDuration = new WaitForSeconds(0.07f);   //Задержка

    #region Автоподбор скрипта
    void Start () {
		_fpsCam = GetComponentInParent<Camera>();

		_gameSceneManager = FindObjectOfType<GameSceneManager> ();
	}

	// Update is called once per frame
	void Update () {

		//Инпут для подбора предмета
		if (CnInputManager.GetButtonDown ("Pick") && Time.time > _nextFire) {
			PickItem ();
			
		}
	}
    #endregion

    #region Поднять предмет
    /// <summary>
    /// The cooldown is set before the raycast, so a miss still starts the fireRate delay.
    /// </summary>
    public void PickItem (){

		//Задержка до следующего подбора
		_nextFire = Time.time + fireRate;

		//Центр экрана
		Vector3 rayOrigin = _fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
		RaycastHit hit;		//Получаем луч

		//Если видим предмет
		if (Physics.Raycast (rayOrigin, _fpsCam.transform.forward, out hit, weaponRange)) {	        
			if (hit.collider.GetComponent<Item> ()) {               

                //Добавляем в руки
                _gameSceneManager.AddToHands (hit.collider.GetComponent<Item> ());
			}
			
		}
		
	}
    #endregion
}
