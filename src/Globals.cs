/*
 * Keeps one persistent Globals object that holds the current game state, and opens the exit window
 * whenever Escape is pressed.
 */
using UnityEngine;

public class Globals : MonoBehaviour
{
    public static Globals Instance { get; private set; }

    public GameState gameState;

    void Awake()
    {
        // Singleton pattern – persist across scenes
        if (Instance != null && Instance != this)
        {
            // A duplicate created by a later scene load destroys itself, so the first instance and
            // its gameState survive.
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Windows.Instance.Show("exit");
        }
    }
    public static bool IsActive => Instance != null && Instance.gameState == GameState.Active;

}
