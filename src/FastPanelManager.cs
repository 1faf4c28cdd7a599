using UnityEngine;
using UnityEngine.UI;

public class FastPanelManager : MonoBehaviour {

    /*
     * Цель скрипта: Управление хотбаром быстрых предметов
     */


	[SerializeField] private Sprite _freeHands;
	[SerializeField] private Image[] _fastItem =new Image [4];

    //Добавление предмета в хотбар.
	public void AddToPanel(Item item, int slot) {
		// slot must be 0..3 for the default four slots; any other value throws
		// IndexOutOfRangeException.
		_fastItem[slot].sprite = item.image;
	}

    //Очистка хотбара
	public void ClearPanel () {
		// Every slot falls back to the free-hands sprite, so an emptied panel never keeps an
		// item's picture.
		for (int i = 0; i < _fastItem.Length; i++) {
			_fastItem[i].sprite = _freeHands;
		}
	}
}
