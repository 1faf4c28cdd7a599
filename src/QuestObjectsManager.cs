/*
 * Restores the shelter's saved food, water and other objects from PlayerPrefs on wake, and writes
 * them back on request.
 */
using UnityEngine;

public class QuestObjectsManager : MonoBehaviour {

    public GameObject [] food;
	public GameObject [] water;
	public GameObject [] otherOjects;

	public int _foodLeft;
	public int _waterLeft;
    
    void Awake () {

		_foodLeft = PlayerPrefs.GetInt ("Food", 0);
		_waterLeft = PlayerPrefs.GetInt ("Water", 0);

		InitializeObjects ();

	}

    //Просмотр всего, что нужно показать
	private void InitializeObjects (){
		// Shows the first _foodLeft food objects, so the count must not exceed food.Length. The
		// same holds for water below.
		for (int i = 0; i < _foodLeft; i++) {
			food [i].SetActive (true);
		}

		for (int i = 0; i < _waterLeft; i++) {
			water [i].SetActive (true);
		}

		for (int i = 0; i < otherOjects.Length; i++) {
			if (PlayerPrefs.HasKey (otherOjects [i].name)) {
				otherOjects [i].SetActive (true);
			}
		}
	}

    //Сохранение предметов
	public void SaveQuestObjects () {
		PlayerPrefs.SetInt ("Food", _foodLeft);
		PlayerPrefs.SetInt ("Water", _waterLeft);

		// Only active objects are written, and no keys are removed here. An object saved once
		// stays shown on later loads until PlayerPrefs is cleared.
		for (int i = 0; i < otherOjects.Length; i++) {
			if (otherOjects [i].activeSelf) {
				PlayerPrefs.SetInt (otherOjects [i].name, 1);
			}
		}
	}

}
