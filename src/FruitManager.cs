/*
 * Keeps the shared instance that fruits call for the out delay, the score and game over. Game over
 * freezes time and input, shows the text, then reloads scene 0.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FruitManager : MonoBehaviour
{
    public float OutTimer;
    [SerializeField]
    private TextMeshProUGUI _textMeshProUGUI;
    [SerializeField]
    private int _scoreMultiplier;
    [SerializeField]
    private float _outTimer;
    [SerializeField]
    private InputManager _inputManager;
    [SerializeField]
    private GameObject _gameOverText;
    private int _score;

    public static FruitManager instance;

    private void Awake()
    {
        if(instance == null)
        {
            instance= this;
        }
        else
        {
            Destroy(instance);
        }
        OutTimer = _outTimer;
        ResetValues();
    }

    public void UpdateScore(int size)
    {
        // Adds (size + 1) times the multiplier and pads the score to five digits. Size 2 with
        // multiplier 10 adds 30, shown as "00030" when starting from zero.
        _score += (size + 1) * _scoreMultiplier;
        _textMeshProUGUI.text = "Score : " + _score.ToString().PadLeft(5, '0');
    }

    public void GameOver()
    {
        Time.timeScale = 0;
        _inputManager.enabled = false;
        _gameOverText.SetActive(true);
        StartCoroutine(Restart());
    }

    IEnumerator Restart()
    {
        // Uses a realtime wait because timeScale is 0 here, so a scaled wait would never finish.
        yield return new WaitForSecondsRealtime(2);
        ResetValues();
        SceneManager.LoadScene(0);
    }

    void ResetValues()
    {
        _score = 0;
        Time.timeScale = 1;
    }
}
