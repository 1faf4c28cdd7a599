/*
 * Counts collected items in PlayerPrefs under each item's name and can erase all saved data.
 */
using UnityEngine;

public class SaveSystem : MonoBehaviour {

    /*
     * Цель скрипта: Сохранение количества собранных предметов
     */

	public void AddToQuest (string name, int quantity){

		// A missing key starts at quantity.
		if (PlayerPrefs.HasKey (name)){
			int count = PlayerPrefs.GetInt (name);
			PlayerPrefs.SetInt (name, count + quantity);
		} else {
			PlayerPrefs.SetInt (name, quantity);
		}
		Debug.Log (PlayerPrefs.GetInt (name));
	}

    //Очистка
	public void Clear (){
		PlayerPrefs.DeleteAll();
	}

}
