/*
 * Refreshes the HUD texts and experience slider from Player.Instance every frame through the
 * static UpdateDisplay. LevelingSystem also calls UpdateDisplay after it changes experience.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DisplayManager : MonoBehaviour
{
    public static DisplayManager Instance;

    public Text energyTxt;
    public Text diamondTxt;
    public Text coinsTxt;
    public Text foodTxt;
    public Text woodTxt;
    public Text stoneTxt;
    public Text level;
    public Text exp;
    public Slider expSlider;

    private LevelingSystem lsys;
    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        UpdateDisplay();
    }
    private void Start()
    {
        // Found in Start, so it is ready before the first Update.
        lsys = FindObjectOfType<LevelingSystem>();
    }

    private void UpdateInternal()
    {
        Player player = Player.Instance;
        if (Instance == null || player == null)
            return;

        energyTxt.text = player.energy.count.ToString();
        level.text = player.Level.ToString();
        // Shows the current experience over the threshold for the current level, for example
        // 30/120.
        exp.text = player.Exp.ToString()+ "/" + lsys.expNeededToPassLevel[player.Level];
        // The float cast keeps the division from truncating to 0; 30 of 120 gives 0.25.
        expSlider.value = (float)player.Exp / lsys.expNeededToPassLevel[player.Level];

        // Resources are looked up by these exact names.
        diamondTxt.text = player.GetResourceValueByName("Diamonds").ToString();
        coinsTxt.text = player.GetResourceValueByName("Coins").ToString();
        foodTxt.text = player.GetResourceValueByName("Food").ToString();
        woodTxt.text = player.GetResourceValueByName("Wood").ToString();
        stoneTxt.text = player.GetResourceValueByName("Stone").ToString();
    }

    public static void UpdateDisplay()
    {
        Instance.UpdateInternal();
    }
}
