/// <summary>
/// The part of the game that is showing; GameManager.SetGameState sets it when a scene starts.
/// </summary>
public enum GameState {
	INTRO,
	MAIN_MENU,
	MAP,
	GAME
}
