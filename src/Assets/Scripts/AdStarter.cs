/*
 * Decides when an interstitial ad may be shown and shows it, either at once or after a countdown.
 * CheckPlayAd needs a call counter kept in PlayerPrefs to be full and 300 seconds to have passed
 * since the last ad. DelayAd arms a countdown that Update turns into JustPlayAd and, one second
 * later, into the stored callback.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdStarter : MonoBehaviour {

    private const float AD_CLEAR_DELAY = 1f;
    private const string KEY_COUNT = "ad_counter";
    private const float AD_DELAY = 300f;
    private const int START_MAD_COUNT = 4;
    private const int NEXT_MAD_COUNT = 2;

    public bool PlayPostponeAd {
        get;
        set;
    }

    public bool PostponeAd {
        get;
        set;
    }

    /// <summary>
    /// -1 means idle. Update counts down while Delay is above -1, so values in (-1, 0] are the
    /// one-second tail before the callback runs.
    /// </summary>
    private float _delay = -1f;
    public float Delay {
        get {
            return _delay;}
        set {
            _delay = value;}
    }

    private float lastPlayed;
    private int maxAdCount = START_MAD_COUNT;

    public delegate void Execute();
    private Execute onAdClear;

    private void Start() {
        // Backdating by AD_DELAY lets the first CheckTime pass at once.
        lastPlayed = Time.time - AD_DELAY;
    }

    private void Update() {
        if(Delay > 0) {
            Delay -= Time.deltaTime;
            if(Delay <= 0) {
                Delay = 0;
                JustPlayAd();}}
        else if(Delay > -1) {
            Delay -= Time.deltaTime;
            if(Delay <= -1) {
                ClearState();}}
    }

    public bool CheckPlayAd() {
        // && short-circuits, so the counter advances on every call but the time is checked only
        // once the counter is full.
        return IncCheckCounter() && CheckTime();
    }

    public void DelayAd(float delay, Execute onAdClear) {
        Delay = delay;
        this.onAdClear = onAdClear;
    }

    public void JustPlayAd() {
        Debug.Log("Playing Add");

        PostponeAd = false;
        PlayPostponeAd = false;
        lastPlayed = Time.time;
        maxAdCount = NEXT_MAD_COUNT;
        PlayerPrefs.SetInt(KEY_COUNT, 0);

        if(Advertisement.IsReady()) {
            Advertisement.Show();}
    }

    private void ClearState() {
        if(onAdClear != null) {
            onAdClear();
            onAdClear = null;}
    }

    private bool IncCheckCounter() {
        int count = PlayerPrefs.GetInt(KEY_COUNT);
        count = count + 1;
        // The cap keeps the stored count at the threshold. With maxAdCount 4, calls return false,
        // false, false, then true until JustPlayAd resets the count to 0 and lowers the threshold
        // to 2.
        if(count > maxAdCount) {
            count = maxAdCount;}
        PlayerPrefs.SetInt(KEY_COUNT, count);
        return count >= maxAdCount;
    }

    public bool CheckTime() {
        if(lastPlayed > Time.time) {
            lastPlayed = Time.time - AD_DELAY;}
        return Time.time - lastPlayed >= AD_DELAY;
    }


}
