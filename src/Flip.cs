using UnityEngine;

public class Flip : MonoBehaviour {

    /*
     * Цель скрипта: Отзеркалить объект по оси X
     */

    void Start () {
        ThisFlip();
    }

    public void ThisFlip (){
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
