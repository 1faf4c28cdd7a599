using UnityEngine;

public class ShelterCollider : MonoBehaviour {

    [SerializeField] private GameObject _buttonPick;
    [SerializeField] private GameObject _buttonPutInShelter;
    [SerializeField] private GameObject _buttonJumpInShelter;

    //Событие
    //Если рядом с убежищем
    private void Start(){
        ShelterWorks (true);
    }

    //Если колайдер входит
    public void OnTriggerEnter(Collider other){
        if (other.tag == "Player")
            ShelterWorks(false);
    }

    //Если колайдер выходит
    public void OnTriggerExit(Collider other){
        if (other.tag == "Player")
            ShelterWorks(true);
    }

    //Метод для отключения и включения кнопок при входе в радиус убежища
    private void ShelterWorks (bool outsideShelter){
        _buttonPick.SetActive(outsideShelter);
        _buttonPutInShelter.SetActive(!outsideShelter);
        _buttonJumpInShelter.SetActive(!outsideShelter);
    }
}
