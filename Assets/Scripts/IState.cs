/// <summary>
/// Contract for a state run by GameStateKontext, which calls ExitState and EnterState on a switch
/// and passes itself into input methods such as PauseClicked.
/// </summary>
public interface IState
{
    void UpdateState(GameStateKontext gameStateKontext);
    void EnterState();
    void ExitState();
    void PauseClicked(GameStateKontext gameStateKontext);
    void EscPressed(GameStateKontext gameStateKontext);
    void ShopEntered(GameStateKontext gameStateKontext);
    void LevelEndReached(GameStateKontext gameStateKontext);


}
