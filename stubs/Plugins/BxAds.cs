// Stand-in for the ads / Google Play games / analytics SDK (BxAds): it shows no ads, has no banner
// and is signed in nowhere. Every call prints one line, "BxAds NAME args...".
// OnLoaded, OnWin, OnLose and OnExitGame tell the listeners at once that the ad closed.
// Prompt shows the device's yes/no dialog: the answer waits for the player (answerPrompt).
// Leaves out: real ads, rewarded ads (none is ever available), banners, Google Play sign-in,
// leaderboards, achievements, analytics and remote properties (the given default is answered).
using System.Collections.Generic;
using UnityEngine;

public class BxAds
{
    private static BxAds g_instance;
    private List<IBXListener> _listeners = new List<IBXListener>();
    private int _adReward;
    private System.Action<bool> _promptAnswer;

    public static BxAds GetInstance()
    {
        if (g_instance == null)
            g_instance = new BxAds();
        return g_instance;
    }

    private static void print(string pName, params object[] pArgs)
    {
        string line = "BxAds " + pName;
        foreach (object arg in pArgs)
            line += " " + arg;
        System.Console.WriteLine(line);
    }

    // Avisa a una copia de la lista: un oyente puede quitarse mientras se le avisa
    private void notify(System.Action<IBXListener> pCall)
    {
        foreach (IBXListener listener in new List<IBXListener>(_listeners))
            pCall(listener);
    }

    public void AddListener(IBXListener pListener)
    {
        print("AddListener", pListener.GetType().Name);
        if (!_listeners.Contains(pListener))
            _listeners.Add(pListener);
    }

    public void RemoveListener(IBXListener pListener)
    {
        print("RemoveListener", pListener.GetType().Name);
        _listeners.Remove(pListener);
    }

    public void OnLoaded() { print("OnLoaded"); notify(l => l.onAdLoadClosed()); }
    public void OnWin() { print("OnWin"); notify(l => l.onAdWinClosed()); }
    public void OnLose(bool pPause) { print("OnLose", pPause); notify(l => l.onAdLoseClosed()); }
    public void OnExitGame() { print("OnExitGame"); notify(l => l.onAdExitClosed()); }

    public void EnterGame() { print("EnterGame"); }
    public void ExitGame() { print("ExitGame"); }

    public int GetIntProperty(string pName, int pDefault) { print("GetIntProperty", pName, pDefault); return pDefault; }
    public string GetStringProperty(string pName, string pDefault) { print("GetStringProperty", pName, pDefault); return pDefault; }

    public void GPGLogin() { print("GPGLogin"); }
    public void GPGReportScore(int pScore, string pLeaderboardId) { print("GPGReportScore", pScore, pLeaderboardId); }
    public void GPGShowLeaderboards() { print("GPGShowLeaderboards"); }
    public void GPUnlockAchievement(string pId) { print("GPUnlockAchievement", pId); }
    public void GPUnlockIncrementalAchievement(string pId, int pSteps) { print("GPUnlockIncrementalAchievement", pId, pSteps); }
    public void GPShowAchievements() { print("GPShowAchievements"); }
    public void ShowGooglePlus() { print("ShowGooglePlus"); }
    public void HideGooglePlus() { print("HideGooglePlus"); }

    public bool ShowRate() { print("ShowRate"); return true; }
    public void OnRate(string pUrl) { print("OnRate", pUrl); Application.OpenURL(pUrl); }
    public void OnShare(string pText) { print("OnShare", pText); }

    public bool IsBannerShowing() { print("IsBannerShowing"); return false; }
    public bool IsRewardedAdAvailableToShow() { print("IsRewardedAdAvailableToShow"); return false; }
    public bool IsAdRewardAvailable() { print("IsAdRewardAvailable"); return false; }
    public void SetAdReward(int pCoins) { print("SetAdReward", pCoins); _adReward = pCoins; }
    public int GetAdReward() { print("GetAdReward"); return _adReward; }
    public void ShowRewardedAd() { print("ShowRewardedAd"); }

    public void SaveEvent(string pCategory, string pAction, string pLabel, string pValue) { print("SaveEvent", pCategory, pAction, pLabel, pValue); }

    // Pregunta al jugador: el dialogo es del dispositivo, la respuesta espera a answerPrompt (una pregunta a la vez)
    public void Prompt(string pTitle, string pQuestion, System.Action<bool> pAnswer)
    {
        print("Prompt", pTitle, pQuestion);
        _promptAnswer = pAnswer;
    }

    // El jugador contesta la pregunta abierta; false si no hay ninguna
    public bool answerPrompt(bool pYes)
    {
        System.Action<bool> answer = _promptAnswer;
        if (answer == null)
            return false;
        _promptAnswer = null;
        answer(pYes);
        return true;
    }
}
