/*
 * Tracks one timed boost whose remaining seconds, free first use and permanent flag are kept in
 * PlayerPrefs under keys built from the boost ID. Create restores them, and the CurrentTime setter
 * is the only code that sets the ACTIVE or PASSIVE state, keeping time within 0 to 600 seconds.
 * EnterFrame subtracts Time.deltaTime per call without saving, while AddSeconds, AddMinutes and
 * the drop to zero write the time back. The static helpers turn seconds into an "m:ss" label and
 * into per-minute dot counts.
 */
using UnityEngine;

[System.Serializable]
public class DataBoost
{
    [SerializeField] private Boosts _boostID;
    [SerializeField] private BoostState _state;
    [SerializeField] private string _name;
    [SerializeField] private int _priceInCoins;
    [SerializeField] private float _currentTime;
    [SerializeField] private bool _hasFreeBoost;
    [SerializeField] private bool _isPermanent;


    public static DataBoost Create(Boosts boostID, string name, int priceInCoins)
    {
        DataBoost data = new DataBoost();
        data._boostID = boostID;
        data._name = name;
        data._priceInCoins = priceInCoins;

        float currentTime = PlayerPrefs.GetFloat("Boost_" + boostID.ToString());
        if (currentTime <= 0.2f)
        {
            currentTime = 0;
        }
        // _isPermanent is still false at this point, so the setter applies the timed rules: a
        // positive value sets ACTIVE and is capped at 600, and 0 ends with the state PASSIVE.
        data.CurrentTime = currentTime;
        // A missing key reads as 0, so the free boost counts as available until UseFreeBoost
        // stores -1.
        data._hasFreeBoost = (PlayerPrefs.GetInt("BoostFirst_" + boostID.ToString()) == -1) ? false : true;
        data._isPermanent = (PlayerPrefs.GetInt("BoostPermanent_" + boostID.ToString()) == 1) ? true : false;

        return data;
    }

    public void SetData(string name, int priceInCoins)
    {
        _name = name;
        _priceInCoins = priceInCoins;
    }

    public void MakePermanent()
    {
        _isPermanent = true;
        PlayerPrefs.SetInt("BoostPermanent_" + _boostID.ToString(), 1);
    }

    public string Name
    {
        get { return _name; }
    }

    public int PriceInCoins
    {
        get { return _priceInCoins; }
    }

    public static string FormatedTime(float totalSeconds)
    {
        // Fractions are dropped before splitting; 125.7 seconds gives 2 minutes and 5 seconds,
        // shown as "2:05".
        int totalMinutes = ((int)totalSeconds) / 60;
        int seconds = ((int)totalSeconds) - totalMinutes * 60;

        string strSeconds = totalMinutes + ":";
        if (seconds < 10)
        {
            strSeconds += "0" + seconds;
        }
        else
        {
            strSeconds += seconds;
        }


        return strSeconds;
    }

    public float CurrentTime
    {
        get { return _currentTime; }
        set
        {
            if (_isPermanent)
            {
                _state = BoostState.ACTIVE;
                return;
            }

            // Zero or below acts only once: the first time it zeroes the time, switches to PASSIVE
            // and saves; while already PASSIVE such values change nothing.
            if (value <= 0 && _state != BoostState.PASSIVE)
            {
                _currentTime = 0;
                _state = BoostState.PASSIVE;
                SaveTime();
            }
            else if (value > 0)
            {
                // Positive values switch to ACTIVE but are not saved here; AddSeconds and
                // AddMinutes call SaveTime after the assignment.
                _state = BoostState.ACTIVE;
                if (value > 600)
                {
                    value = 600;
                }
                _currentTime = value;
            }
        }
    }

    public void AddSeconds(float seconds)
    {
        CurrentTime += seconds;
        SaveTime();
    }

    public void AddMinutes(int minutes)
    {
        CurrentTime += (minutes * 60f);
        SaveTime();
    }

    public void SaveTime()
    {
        PlayerPrefs.SetFloat("Boost_" + _boostID.ToString(), _currentTime);
    }

    public void EnterFrame()
    {
        if (_currentTime > 0 && !_isPermanent)
        {
            CurrentTime -= Time.deltaTime;
        }
    }

    public static int TotalDots(float time)
    {
        // One dot per started minute: 150 seconds is 2 full minutes plus a 30 second remainder, so
        // 3 dots, while 120 seconds gives exactly 2 and 0 gives none.
        int total = (int)(time / 60f);
        float rest = time - total * 60f;
        if (rest > 0)
        {
            total++;
        }
        return total;
    }

    public static float LastDotAlpha(float time)
    {
        int dots = (int)(time / 60f);
        float rest = time - 60f * dots;
        if (rest > 0)
        {
            return rest / 60f;
        }
        return 1f;
    }

    public void UseFreeBoost()
    {
        // The flag is cleared and -1 stored only on the first call; the time itself is granted
        // through the player's AddTimeToBoost.
        if (_hasFreeBoost)
        {
            _hasFreeBoost = false;
            ManagerGame.Instance.Player.AddTimeToBoost(BoostID, 1f);
            PlayerPrefs.SetInt("BoostFirst_" + _boostID.ToString(), -1);
        }
    }

    public bool IsReadyToBuyPermanentBoost
    {
        get
        {
            return ((_currentTime / 60f) > 9f);
        }
    }

    public bool IsPermanent
    {
        get { return _isPermanent; }
    }

    public bool HasFreeBoost
    {
        get { return _hasFreeBoost; }
    }

    public BoostState State
    {
        get { return _state; }
    }

    public Boosts BoostID
    {
        get { return _boostID; }
    }
}
