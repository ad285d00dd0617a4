/*
 * Counts how often one level was lost or restarted, saving each counter in PlayerPrefs under a key
 * built from the level number. Because it is a struct, each call works on the caller's copy, so
 * callers that keep it in a dictionary must write it back after Load or a count.
 */
using UnityEngine;

public struct LevelForAnalytics
{
    public int Number;
    private int _loseCount;
    private int _restartCount;
    private string _loseCountSaveName;
    private string _restartCountSaveName;

    //Set all the counters to 0 when created
    public LevelForAnalytics(int number)
    {
        _loseCount = 0;
        _restartCount = 0;
        Number = number;
        // Each key is the level number followed by a fixed suffix, so every level keeps its own
        // pair of counters.
        _loseCountSaveName = number + "kel;&s";
        _restartCountSaveName = number + "gh65%$";
    }

    public void Load()
    {
        _loseCount = PlayerPrefs.GetInt(_loseCountSaveName, 0);
        _restartCount = PlayerPrefs.GetInt(_restartCountSaveName, 0);
    }

    public void SetGameOverCount()
    {
        _loseCount++;
        PlayerPrefs.SetInt(_loseCountSaveName, _loseCount);
        GameTools.Log("Level " + Number + ", Lost " + _loseCount + " Times");
        GoogleAnalytics.Instance.LogScreen("Level " + Number + ", Lost " + _loseCount + " Times");
    }

    public void SetRestartCount()
    {
        _restartCount++;
        PlayerPrefs.SetInt(_restartCountSaveName, _restartCount);
        GameTools.Log("Level " + Number + ", Restarted " + _restartCount + " Times");
        GoogleAnalytics.Instance.LogScreen("Level " + Number + ", Restarted " + _restartCount + " Times");
    }
}
