// Stand-in for the KTGameCenter leaderboard plugin, plain: sign-in always succeeds and a score
// is printed with its board.
using UnityEngine;

public class KTGameCenter
{
    private static readonly KTGameCenter sharedCenter = new KTGameCenter();
    private bool signedIn;

    public static KTGameCenter SharedCenter()
    {
        return sharedCenter;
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
