/*
 * Shared asset that lists fruit prefabs in merge order and the index range from which new fruits
 * spawn.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SuikaProperties", menuName = "ScriptableObjects/Suika/SuikaProperties")]
public class SuikaProperties : ScriptableObject
{
    public GameObject[] FruitObjects;
    public int CreateFruitStartIndex;
    public int CreateFruitEndIndex;
}
