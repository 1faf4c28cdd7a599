/*
 * Holds the crew's PlayerStatus entries, reports whether the whole crew is dead and advances each
 * member by one day.
 */
using UnityEngine;

public class PlayersManager : MonoBehaviour {

    /*
     * Цель скрипта: Управление боевидцами
     */

    [SerializeField] private PlayerStatus[] _playerStatus;

    //Проверить, мертвы ли все
    public bool CheckAlive (){

		Debug.Log (_playerStatus [0].deathStatus + " "+
			_playerStatus [1].deathStatus + " "+
			_playerStatus [2].deathStatus + " "+
			_playerStatus [3].deathStatus
		);

		// Returns true only when entries 0 to 3 are all dead. The array needs at least four
		// entries, and entries past the fourth are not checked.
		if (_playerStatus [0].deathStatus == true
			&& _playerStatus [1].deathStatus == true
			&& _playerStatus [2].deathStatus == true
			&& _playerStatus [3].deathStatus == true) {
			return true;
		} else {
			return false;
		}
	}

	//Выполнить метод NextDay метод у всех
	public void NextDay (){

		for (int i = 0;  i < _playerStatus.Length; i++) {
			_playerStatus [i].NextDay ();
			_playerStatus [i].CheckStatus ();
		}
	}

}
