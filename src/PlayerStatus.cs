using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one crew member's stats. Any stat at zero or below kills the member, and that state cannot
/// be undone.
/// </summary>
public class PlayerStatus : MonoBehaviour, IPlayer {

    //Слоты параметров
    public int foodStatus = 7;
    public int waterStatus = 4;
    public int energyStatus = 3;
    public int healthStatus = 10;
    public int injuryStatus = 10;

    public bool deathStatus;

	public Text textFood;
	public Text textWater;

    public Button buttonAddFood;
	public Button buttonAddWater;

	private QuestManager _questManager;

    void Start () {

		_questManager = FindObjectOfType<QuestManager> ();

		buttonAddFood.onClick.AddListener(() => AddFood());
		buttonAddWater.onClick.AddListener(() => AddWater());

        InitializeStatus();
        CheckStatus ();
    }

    //Метод для бесперебойной работы полосок
    public void CheckStatus() {

        //Фиксиф максимальных значний
        if (foodStatus > 7)
            foodStatus = 7;
        if (waterStatus > 4)
            waterStatus = 4;
        if (energyStatus > 3)
            energyStatus = 3;
        if (healthStatus > 10)
            healthStatus = 10;
        if (injuryStatus > 10)
            injuryStatus = 10;

        //Если боевидцу приходит пиздец
        if (foodStatus <= 0 || waterStatus <= 0 || energyStatus <= 0 || healthStatus <= 0 || injuryStatus <= 0 || deathStatus == true)
            Death();

    }

    //Метод для прибавления дня
    public void NextDay (){
        // A dead member stops losing stats. From 7 food at one per day, starvation comes on day 7
        // unless they are fed.
        if (deathStatus == false){
			foodStatus--;
			waterStatus--;
			ChangeFoodText (foodStatus);
			ChangeWaterText (waterStatus);
		}
    }


    //Метод для восполнения еды
    public void AddFood (){
		// Refilling always sets the stat back to its cap and spends exactly one unit from the
		// shared stock, however low the stat was.
		if (foodStatus < 7){
			if (_questManager.CheckFood () > 0){
				foodStatus = 7;
				_questManager.OperateFood (-1);
				ChangeFoodText (7);
			}			
		}	
	}

    //Метод для восполнения воды
	public void AddWater (){

		if (waterStatus < 4){
			if (_questManager.CheckWater () > 0){
				waterStatus = 4;
				_questManager.OperateWater (-1);
				ChangeWaterText (4);
			}			
		}	
	}

    //Метод для смены текста еды на панели
    void ChangeFoodText (int quantity){
		textFood.text = "Food: " + quantity;
	}

    //Метод для смены текста воды на панели
    void ChangeWaterText (int quantity){
		textWater.text = "Water: " + quantity;
	}

    //Метод для инициализации еды и воды на панели
    void InitializeStatus (){
		ChangeFoodText (foodStatus);
		ChangeWaterText (waterStatus);
	}

    //Метод для смерти
    void Death (){
        foodStatus = 0;
        waterStatus = 0;
        energyStatus = 0;
        healthStatus = 0;
        injuryStatus = 0;

        deathStatus = true;

        gameObject.SetActive (false);

		ChangeFoodText (0);
		ChangeWaterText (0);
    }

}
