/*
 * Shows the back panel whenever this panel is enabled; ExitPanel hides it, asks MainMenu to close
 * the leaderboard, then hides this panel.
 */
using UnityEngine;

public class ErrorPanel : MonoBehaviour
{
    public GameObject backPanel;

    private void OnEnable()
    {
        backPanel.SetActive(true);
    }

    public void ExitPanel()
    {
        backPanel.SetActive(false);
        MainMenu.instance.CloseLeaderboard();
        gameObject.SetActive(false);
    }
}
