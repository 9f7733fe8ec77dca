/*
 * Turns input actions into two UnityEvents. Releasing a tap fires _onTaps, and holding the
 * position axis fires _readPosition repeatedly. The actions are enabled and disabled with this
 * component, so disabling it on game over stops all input.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class InputManager : MonoBehaviour
{
    [SerializeField]
    private UnityEvent _onTaps;
    [SerializeField]
    private UnityEvent<float> _readPosition;
    private Coroutine _coroutine;

    private GameInputs _inputActions;
    private int _width;

    private void Awake()
    {
        _inputActions = new GameInputs();
        _width = Screen.width;
    }

    private void Start()
    {
        _inputActions.Player.Tap.canceled += OnTap;
        _inputActions.Player.Pos.performed += ReadPosition;
        _inputActions.Player.Pos.canceled += ReadPosition;
    }

    void OnTap(InputAction.CallbackContext callback)
    {
        _onTaps.Invoke();
    }

    void ReadPosition(InputAction.CallbackContext callback)
    {
        // Releasing the axis stops the repeat loop and clears the handle, so the null check below
        // lets the next press start a new loop.
        if (callback.canceled)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
            return;
        }
        if(callback.performed && _coroutine == null)
        {
            // The value is read once per press, so the same step repeats every 0.02 s until
            // release even if the axis value changes.
            float step = callback.ReadValue<float>();
            _coroutine = StartCoroutine(PassPosition(step));
        }
    }

    IEnumerator PassPosition(float step)
    {
        while (true)
        {
            _readPosition.Invoke(step);
            yield return new WaitForSeconds(0.02f);
        }
    }

    private void OnEnable()
    {
        _inputActions.Enable();
    }
    private void OnDisable() 
    { 
        _inputActions.Disable(); 
    }

    private void OnDestroy()
    {
        _inputActions.Player.Tap.canceled -= OnTap;
        _inputActions.Player.Pos.performed -= ReadPosition;
        _inputActions.Player.Pos.canceled -= ReadPosition;
        _inputActions.Dispose();
    }
}
