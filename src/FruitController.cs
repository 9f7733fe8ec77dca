/*
 * Controls one fruit as it is released from the cloud, merges with an equal-sized fruit into the
 * next size, or ends the game in an out zone. Drop and Initiate both start the delay after which
 * the "Out" tag counts, while "InstantOut" ends the game at once.
 */
using System.Collections;
using UnityEngine;

public class FruitController : MonoBehaviour
{
    public int Size;
    public bool IsCollidable;
    [SerializeField]
    private SuikaProperties _suikaProperties;
    private bool _isCheckingOut;

    private void Awake()
    {
        IsCollidable = true;
        _isCheckingOut = false;
    }

    public void Initiate()
    {
        StartCoroutine(WaitForOut());
    }

    IEnumerator WaitForOut()
    {
        yield return new WaitForSeconds(FruitManager.instance.OutTimer);
        _isCheckingOut = true;
    }

    public void Drop()
    {
        GetComponent<Rigidbody2D>().simulated = true;
        // Shifts x by up to 0.001 so fruits dropped from the same spot do not land exactly
        // aligned.
        transform.position += Vector3.right * Random.Range(0f, 0.001f);
        transform.parent = null;
        FruitManager.instance.UpdateScore(Size);
        // Out line checks start only after OutTimer, so a freshly dropped or merged fruit passing
        // the line does not end the game.
        StartCoroutine(WaitForOut());
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<FruitController>() == null)
        {
            return;
        }

        
        FruitController fruitController = collision.gameObject.GetComponent<FruitController>();
        int oppoSize = fruitController.Size;
        bool sameSize = Size == oppoSize;
        // Both fruits get this callback in the same step. The first one clears its own
        // IsCollidable afterwards, so this check fails for the second and the pair merges only
        // once. Destroy is deferred to the end of the frame, so both objects still exist here.
        bool isCollidable = IsCollidable && fruitController.IsCollidable;

        if (sameSize && isCollidable)
        {
            Vector3 updatePos = (transform.position + collision.transform.position) / 2;
            UpdateFruit(updatePos);
            Destroy(collision.gameObject);
            IsCollidable = false;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (_isCheckingOut && collision.CompareTag("Out"))
        {
            FruitManager.instance.GameOver();
        }
        if (collision.CompareTag("InstantOut"))
        {
            FruitManager.instance.GameOver();
        }
    }

    private void UpdateFruit(Vector3 pos)
    {
        // When Size is the last prefab index, no larger fruit exists and both fruits just vanish
        // without score. With 11 prefabs, for example, Size 10 gives 11, which is not below 11.
        if(Size + 1 < _suikaProperties.FruitObjects.Length)
        {
            GameObject newFruit = Instantiate(_suikaProperties.FruitObjects[Size + 1]);
            newFruit.transform.position = pos;
            FruitManager.instance.UpdateScore(Size + 1);
            newFruit.GetComponent<FruitController>().Initiate();
            
        }
        Destroy(this.gameObject);
    }
}
