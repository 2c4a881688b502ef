// Stand-in for the KTGameCenter leaderboard plugin, plain: sign-in always succeeds and a score
// is printed with its board.
using UnityEngine;

public class KTGameCenter
{
    internal static KTGameCenter instance;
    private bool signedIn;

    public static KTGameCenter SharedCenter()
    {
        if (instance == null)
        {
            instance = new KTGameCenter();
        }
        return instance;
    }

    public void Authenticate()
    {
        signedIn = true;
    }

    public void SubmitScore(int score, string leaderboardId)
    {
        if (signedIn)
        {
            Debug.Log("Leaderboard: score " + score + " submitted to " + leaderboardId);
        }
    }
}
