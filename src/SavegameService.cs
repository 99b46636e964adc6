/*
 * Lazy singleton over PlayerPrefs holding progress and settings. These are the highest level
 * reached, tutorial completion, the undo count, per-level hint flags and push-notification
 * consent. Booleans are stored as 0 or 1. Nothing is cached, so every property read or write goes
 * straight to PlayerPrefs.
 */
using UnityEngine;

public class SavegameService
{
    private static SavegameService _instance;
    private const string _highestLevelKey = "HighestLevel";
    private const string _tutorialKey = "TutorialComplete";
    private const string _hintKey = "ActiveHintForLevel_";
    private const string _undoCountKey = "UndoCount";
    private const string _pushNotificationKey = "PushNotification";
    
    public static SavegameService Instance
    {
        get
        {
            if (_instance == null)
                _instance = new SavegameService();

            return _instance;
        }
    }

    public int HighestLevel
    {
        // Defaults to 0, so a new player has only the first level unlocked.
        get => PlayerPrefs.GetInt(_highestLevelKey, 0);
        set => PlayerPrefs.SetInt(_highestLevelKey, value);
    }

    public bool TutorialComplete
    {
        get => PlayerPrefs.GetInt(_tutorialKey, 0) != 0;
        set => PlayerPrefs.SetInt(_tutorialKey, value ? 1 : 0);
    }

    public int UndoCount
    {
        // With no saved value, the configured refill count is returned; this reads the config
        // context, so that context must exist before the first read.
        get => PlayerPrefs.GetInt(_undoCountKey, Contexts.sharedInstance.config.game.UndoRefillCount);
        set => PlayerPrefs.SetInt(_undoCountKey, value);
    }

    public bool IsHintEnable(int level)
    {
        // Each level has its own key, the prefix followed by the level number; for example level 3
        // uses the prefix plus "3".
        return PlayerPrefs.GetInt(_hintKey + level, 0) != 0;
    }
    
    public void SetHintEnable(int level, bool value)
    {
        PlayerPrefs.SetInt(_hintKey + level, value ? 1 : 0);
    }

    public bool IsPushNotificationEnabled
    {
        get => PlayerPrefs.GetInt(_pushNotificationKey, 0) != 0;
        set => PlayerPrefs.SetInt(_pushNotificationKey, value ? 1 : 0);
    }
}
