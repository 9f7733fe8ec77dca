/*
 * Holds the next fruit at the cloud's position and moves the cloud sideways within fixed bounds.
 * On a drop, the held fruit is released and a new one is taken from the item generator. The new
 * fruit is parented to the cloud so it follows later moves. A half-second cooldown then blocks
 * further drops.
 */
using System.Collections;
using UnityEngine;

public class CloudController : MonoBehaviour
{
    [SerializeField]
    private float _minCloudPos;
    [SerializeField]
    private float _maxCloudPos;
    [SerializeField]
    private float _cloudSpeed;
    private GameObject _nextFruit;
    [SerializeField]
    private ItemGenerator _itemGenerator;
    /// <summary>
    /// False during the cooldown, and DropFruit ignores calls until it is true again.
    /// </summary>
    private bool _isReady;

    private void Start()
    {
        GetFruit();
        _isReady = true;
    }

    public void DropFruit()
    {
        if(_isReady)
        {
            _nextFruit.GetComponent<FruitController>().Drop();
            GetFruit();
            StartCoroutine(DropCooldown());
        }
    }

    public void MoveCloud(float step)
    {
        Vector3 newPos = transform.position;
        // Each call moves by step times speed and stays inside the min and max bounds.
        newPos.x = Mathf.Clamp(newPos.x + step * _cloudSpeed, _minCloudPos, _maxCloudPos);
        transform.position = newPos;
    }

    private void GetFruit()
    {
        _nextFruit = _itemGenerator.ReadyFruit();
        _nextFruit.transform.position = transform.position;
        _nextFruit.transform.SetParent(transform);
    }

    IEnumerator DropCooldown()
    {
        _isReady = false;
        yield return new WaitForSeconds(0.5f);
        _isReady = true;
    }
}
