/*
 * At start, optionally resets or lifts level locks, then fills first-run defaults and applies the
 * master volume from SaveService.
 */
using AgentDestruct;
using UnityEngine;

public class PlayerPrefsCheckerScript : MonoBehaviour
{
    public bool SetAsFirstTime;
    public bool UnlockAllLevels;

    void Start()
    {
        if (SetAsFirstTime)
            SetUpLevelLocks();
        // Runs after the reset, so with both flags set, the unlock is applied last.
        if (UnlockAllLevels)
            SaveService.UnlockAllLevels();
        SaveService.EnsureFirstRunDefaults();
        SaveService.ApplyMasterVolume();
    }

    private void SetUpLevelLocks()
    {
        SaveService.MasterVolume = PortSettings.Instance.firstRunMasterVolume;
        SaveService.ApplyMasterVolume();
        SaveService.SetLevelLocked(1, false);
        // Level 1 stays open and levels 2 to 30 are locked.
        for (int i = 2; i <= 30; i++)
            SaveService.SetLevelLocked(i, true);
    }
}
