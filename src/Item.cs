using UnityEngine;

/// <summary>
/// Data attached to a pickable object; weight is the number of hand slots it uses.
/// </summary>
public class Item : MonoBehaviour {

    /*
     * Цель скрипта: Хранение информации о конкретном предмете
     */

    public string name;
    public Sprite image;
    public int weight;
    /// <summary>
    /// Also hides Behaviour.enabled, but as an int it has no effect on whether the component runs.
    /// </summary>
    public int enabled;
}
