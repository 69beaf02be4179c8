/// <summary>
/// Listener of GameManager.OnStateChange, raised after each SetGameState.
/// </summary>
public delegate void OnStateChangeHandler();
