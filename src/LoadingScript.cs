/*
 * Runs the loading screen. Once more than three seconds of frame time have passed, it loads the
 * scene named by the static LevelName asynchronously. It then resets its timer and flag and hides
 * itself unless DontHideAutomat is set.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : Singleton<LoadingScript>
{
    public static string LevelName = "Garage";

    public bool DontHideAutomat;
    private float _timer;
    private bool _loading;

    void Start()
    {
        Application.runInBackground = true;
        GameTools.LoadAnalyticsLevels();
    }

    void Update()
    {
        // _loading stops the timer from starting a second load while the coroutine is still
        // running.
        if (_loading)
            return;
        _timer += Time.deltaTime;
        if (_timer > 3)
        {
            _loading = true;
            StartCoroutine(LoadLevel());
        }
    }
    
    IEnumerator LoadLevel()
    {
        GameTools.Log("Loading Level: " + LevelName);

        AsyncOperation loading = Application.LoadLevelAsync(LevelName);
        yield return loading;

        _timer = 0;
        _loading = false;
        gameObject.SetActive(DontHideAutomat);
    }
}
