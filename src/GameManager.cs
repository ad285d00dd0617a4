using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Persistent manager that loads saved settings, starts both promo downloads and opens the
/// back-button screen.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Zero-based index of the backscreen entry used when the requested slot points at this game
    /// itself, so at least four backscreen ads must be loaded before that fallback is reached.
    /// </summary>
    private const int BackscreenAdLimit = 3;
    public string introMessage;

    public string BundleId;
    public GameObject PreCloseWindow;

    [HideInInspector] public int UnlockedLevel;
    [HideInInspector] public int LevelIndex;

    [HideInInspector] public bool BackscreenAdsReady;
    [HideInInspector] public bool MainAdsReady;
    [HideInInspector] public bool Preclose;
    [HideInInspector] public bool Race;
    [HideInInspector] public int currentLevelIndex;

    public string GameUrl = "https://play.google.com/store/apps/details?id=";
    public string JsonUrl = "http://ias.promo.example/ad/37.json";//download json from here
    public string IasStaticAds = "http://ias.promo.example/ad/31.json";//download backscreen json from here
    public CamDetails forAI;

    public CamDetails[] forPlayer;
    ////Backscreen ads - all the backscreen ads you extracted from the json
    public List<IasBackscreenBannerDetails> BackscreenAds;
    public List<List<IasMainBannerDetails>> MainAds;

    //Entry point when loading the game
    private void Start()
    {
        // Restores normal time in case a previous scene left it paused at zero.
        Time.timeScale = 1;
        GameData.LoadData();
        //Instantiate both lists, we will need it in a short time.
        BackscreenAds = new List<IasBackscreenBannerDetails>();
        // Both lists must exist before the coroutines start, because the fetches append to them.
        MainAds = new List<List<IasMainBannerDetails>>();
        //Start fetching backscreen ads
        StartCoroutine(FetchBackscreenAds());
        //Start fetching main ads
        StartCoroutine(FetchMainAds());
        // -1 keeps the screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = -1;
    }

    private void Update()
    {
        //Check if user pressed back button while the backscreen isn't open yet.
        if (!Preclose)
        {
            // Runs only while Preclose is false, so repeated presses cannot stack several back
            // screens; whatever closes the window has to reset Preclose.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                //shut volume of the game audio while the back screen is open.
                AudioListener.volume = 0;
                //Instantiate backscreen
                Instantiate(PreCloseWindow);
                //pause the game running behind the backscreen.
                Time.timeScale = 0;
                Preclose = true;
                GoogleAnalytics.Instance.LogEvent("Back Screen", "Opened");
                // The banner is hidden so it does not draw over the back screen.
                Singleton<AdMob_Manager>.Instance.HideBanner();
            }
        }
    }

    //Download backscreen ads and load its images
    private IEnumerator FetchBackscreenAds()
    {
        WWW jsonWWW = new WWW(IasStaticAds);
        yield return jsonWWW;

        // On a network error the ready flag stays false and the list stays empty.
        if (!string.IsNullOrEmpty(jsonWWW.error))
        {
            jsonWWW.Dispose();
            yield break;
        }
        if (string.IsNullOrEmpty(jsonWWW.text))
        {
            jsonWWW.Dispose();
            yield break;
        }
        JSONNode rootNode = JSON.Parse(jsonWWW.text);

        foreach (JSONNode node in rootNode["slots"].AsArray)
        {
            string sloturl = node["adurl"];
            string slotimg = node["imgurl"];
            string slotid = node["slotid"];
            // Skips any slot whose link targets this app's own bundle id, so the game never
            // advertises itself.
            if (sloturl.Contains(BundleId))
            {
                continue;
            }
            WWW imgWWW = new WWW(slotimg);
            // Images are downloaded one at a time, so the list fills in JSON order.
            yield return imgWWW;
            BackscreenAds.Add(new IasBackscreenBannerDetails(sloturl, imgWWW.texture, slotid));
            imgWWW.Dispose();
            yield return null;
        }
        jsonWWW.Dispose();
        // Set only after every image has loaded; readers should check this flag before indexing
        // BackscreenAds.
        BackscreenAdsReady = true;
    }

    //Download main ads and load its images
    private IEnumerator FetchMainAds()
    {
        WWW jsonWWW = new WWW(JsonUrl);
        yield return jsonWWW;

        // On failure MainAds stays empty and MainAdsReady stays false.
        if (!string.IsNullOrEmpty(jsonWWW.error) || string.IsNullOrEmpty(jsonWWW.text))
        {
            jsonWWW.Dispose();
            yield break;
        }

        JSONNode rootNode = JSON.Parse(jsonWWW.text);

        // Slots are ordered by the second character of their slotid before download, so each group
        // keeps that order.
        JSONArray sorted = SortJsonAscending(rootNode);
        jsonWWW.Dispose();
        List<IasMainBannerDetails> mainAdsContainer = new List<IasMainBannerDetails>();
        foreach (JSONNode node in sorted)
        {
            JSONNode sloturl = node["adurl"];
            JSONNode slotimg = node["imgurl"];
            JSONNode slotid = node["slotid"];
            // Entries pointing at this app's bundle id are dropped.
            if (!(sloturl.Value).Contains(BundleId))
            {
                //Store a ads into temp container.
                WWW imgWww = new WWW(slotimg.Value);
                yield return imgWww;
                mainAdsContainer.Add(new IasMainBannerDetails(sloturl, imgWww.texture,
                    int.Parse(slotid.Value[0].ToString())));
                imgWww.Dispose();
            }
        }
        SplitList(mainAdsContainer, ref MainAds);
        MainAdsReady = true;
    }

    /// <summary>
    /// Builds a new array of the slots sorted by the digit at position 1 of each slotid's
    /// serialized text.
    /// </summary>
    private JSONArray SortJsonAscending(JSONNode rootNode)
    {
        // ToString() keeps the JSON quotes, so for "slotid":"13" the text is "13" in quotes and
        // index 1 is the '1', the first digit of the id.
        var outputJsonObject =
            rootNode["slots"].AsArray.Cast<JSONNode>()
                .Select(item => new
                {
                    Priority = int.Parse(item["slotid"].ToString()[1].ToString()),
                    JsonObject = item.ToString()
                })
                .OrderBy(sortedItem => sortedItem.Priority);

        JSONArray outputArray = new JSONArray();
        foreach (var item in outputJsonObject)
        {
            // Each item is serialized and reparsed, so the output holds copies of the nodes rather
            // than the originals.
            outputArray.Add(JSON.Parse(item.JsonObject));
        }
        return outputArray;
    }

    //Sort backscreen images by their corresponding slots
    public void SplitList(List<IasMainBannerDetails> mainList, ref List<List<IasMainBannerDetails>> splittedList)
    {
        // Groups start at 1 and are taken in consecutive order; slot ids 1, 2 and 4 produce only
        // two groups because the scan stops at the first missing number, and 4 is dropped.
        int currentIndex = 1;
        while (true)
        {
            //Group all the images that has the same corresponding slot
            List<IasMainBannerDetails> currentSlot =
                mainList.Where(mainBannerDetails => mainBannerDetails.SlotId == currentIndex)
                    .ToList();
            //add selected images corresponding slot
            if (currentSlot.Count > 0)
            {
                // The group with slot id n lands at index n-1 of splittedList.
                splittedList.Add(currentSlot);
                currentIndex++;
            }
            else
            {
                //end loop when there are no left slots
                break;
            }
        }
    }

    //Get the appropriate image
    public Texture GetAdTexture(bool isBackScreen, int id, ref string url)
    {
        // Backscreen ids are 1-based; main ad ids are 0-based group indexes into MainAds.
        if (isBackScreen)
        {
            url = BackscreenAds[id - 1].AdUrl;
            if (url.Contains(BundleId))
            {
                // A backscreen slot linking to this app is replaced by the entry at index
                // BackscreenAdLimit.
                url = BackscreenAds[BackscreenAdLimit].AdUrl;
                return BackscreenAds[BackscreenAdLimit].AdTexture;
            }
            return BackscreenAds[id - 1].AdTexture;
        }
        else
        {
            // Picks a random banner within the group; Range with int bounds excludes the upper
            // bound, so the index is valid whenever the group is non-empty.
            int random = UnityEngine.Random.Range(0, MainAds[id].Count);
            url = MainAds[id][random].AdUrl;
            return MainAds[id][random].AdTexture;
        }
    }
}
