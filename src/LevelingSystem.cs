using UnityEngine;

public class LevelingSystem : MonoBehaviour
{
    public static LevelingSystem Instance;

    public int[] expNeededToPassLevel;
    public PopupOpener levelUpWindowOpener;

    public void Awake() {
        Instance = this;
    }

    public void AddExp(int value)
    {
        Player player = Player.Instance;
        player.Exp += value;
        int safeExit = 0;

        // Experience at or above the threshold levels up. Each level resets energy to 20 and opens
        // a popup. At most 100 levels are gained per call.
        while (player.Exp >= expNeededToPassLevel[player.Level] && safeExit<100)
        {
            player.Exp -= expNeededToPassLevel[player.Level];
            player.Level++;
            player.energy.count = 20;
            safeExit++;
            levelUpWindowOpener.OpenPopup();
        }

        Debug.Log("level passed, safety var: "+safeExit);
        DisplayManager.UpdateDisplay();
    }
}
