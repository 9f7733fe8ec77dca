/*
 * Creates the fruits handed to the cloud and shows the upcoming one on its own sprite renderer.
 * Each ReadyFruit call spawns the current index with physics off. It then rolls the next index and
 * swaps the preview sprite.
 */
using UnityEngine;

public class ItemGenerator : MonoBehaviour
{
    [SerializeField]
    private SuikaProperties _suikaProperties;
    private Sprite[] _fruitSprites;
    private SpriteRenderer _spriteRenderer;
    private int _nextIndex;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _fruitSprites = new Sprite[_suikaProperties.FruitObjects.Length];
        for(int i = 0; i < _fruitSprites.Length; i++)
        {
            _fruitSprites[i] = _suikaProperties.FruitObjects[i].GetComponent<SpriteRenderer>().sprite;
        }
    }

    private void OnEnable()
    {
        GenerateNextFruitIndex();
    }

    public GameObject ReadyFruit()
    {
        GameObject fruitObj = Instantiate(_suikaProperties.FruitObjects[_nextIndex]);
        fruitObj.GetComponent<Rigidbody2D>().simulated = false;
        GenerateNextFruitIndex();
        _spriteRenderer.sprite = _fruitSprites[_nextIndex];
        return fruitObj;
    }

    void GenerateNextFruitIndex()
    {
        // The int overload excludes the upper bound, so start 0 and end 5 give indexes 0 through
        // 4.
        _nextIndex = Random.Range(_suikaProperties.CreateFruitStartIndex, _suikaProperties.CreateFruitEndIndex);
    }
}
