using UnityEngine;

public class GameController : MonoSingleton<GameController>
{
    public Recipe recipe;
    public Hand hand;
    public int currentScore;
    /// <summary>
    /// How many pieces the skewer holds before each new one moves it down.
    /// </summary>
    public int allowedNumber;
    public bool isGameOver;
    int additionalPieces;

    /// <summary>
    /// One point for each piece that freezes on the stack.
    /// </summary>
    public void AddScore()
    {
        currentScore++;
    }

    public bool IsExceedAllowedNumber()
    {
        return hand.pieces.Count > allowedNumber + additionalPieces;
    }

    public void IncreasedAdditionalPieces()
    {
        additionalPieces++;
    }

    public void GameOver()
    {
        isGameOver = true;
        MonoSingleton<FBAnalytics>.Instance.TrackGameOver(currentScore);
    }
}
