using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
    public const string saveFile = "localSave.json";
    public GameObject leaderboard;

    void Awake()
    {
        instance = this;
        // Load keeps this new save when there is no file yet.
        LocalSave.instance = new LocalSave();
        SaveLoad.Load(saveFile);
    }

    public void CloseLeaderboard()
    {
        leaderboard.SetActive(false);
    }
}
