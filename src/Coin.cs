/*
 * Plays a burst of coins that scatter from a point and then fly to a target. Activate gives each
 * coin a two-leg path: first to a random point on a ring around the start, then to the final point
 * at 30% of its speed. Coins come from a reuse pool before any new ones are instantiated. Update
 * steps every moving coin, returns arrived coins to the pool and plays a collect sound. It also
 * invokes the finish callback once per Activate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataCoinMove
{
    public Vector3 point;
    public float speed;
    public float damp;


    /// <summary>
    /// damp defaults to 0 for legs that should not slow down.
    /// </summary>
    public static DataCoinMove Create(Vector3 point, float speed, float damp = 0)
    {
        DataCoinMove coin = new DataCoinMove();
        coin.point = point;
        coin.speed = speed;
        coin.damp = damp;
        return coin;
    }
}

public class CoinParticles : MonoBehaviour
{

    public GameObject prefabCoin;

    public List<ItemCoin> arrayCoins;
    public List<ItemCoin> arrayLibCoins;

    public float speedMin;
    public float speedMax;

    public float distanceMin;
    public float distanceMax;

    int _totalCoins;

    public bool empty;

    int _coinsCallected;
    System.Action _callBackFinish;

    // Use this for initialization
    void Start()
    {
        // The lists are created here, so Activate must not be called before Start has run. Any
        // entries set in the Inspector are discarded.
        arrayCoins = new List<ItemCoin>();
        arrayLibCoins = new List<ItemCoin>();
    }

    public void Activate(Vector3 position, int coins, Vector3 finalPoint)
    {
        _coinsCallected = 0;
        transform.position = position;
        _totalCoins = coins;

        float angle;
        float distance;
        float speedCoin;

        float pointx;
        float pointy;

        ItemCoin coin;
        for (int i = 0; i < coins; i++)
        {
            speedCoin = UnityEngine.Random.Range(speedMin, speedMax);
            distance = UnityEngine.Random.Range(distanceMin, distanceMax);
            // The radius lies between distanceMin and distanceMax, and the angle covers the full
            // circle.
            angle = UnityEngine.Random.Range(0, (Mathf.PI * 2));

            pointx = Mathf.Cos(angle) * distance;
            pointy = Mathf.Sin(angle) * distance;

            coin = CreateCoin();
            coin.Activate(position, new DataCoinMove[] { DataCoinMove.Create(new Vector3(position.x + pointx, position.y + pointy, 0), speedCoin, 0.1f), DataCoinMove.Create(finalPoint, speedCoin * 0.3f, 0) });
        }
        empty = false;
    }

    ItemCoin CreateCoin()
    {
        ItemCoin coin;
        // Takes a pooled coin first and instantiates a new one under this object only when the
        // pool is empty.
        if (0 < arrayLibCoins.Count)
        {
            coin = arrayLibCoins[0];
            arrayLibCoins.RemoveAt(0);
        }
        else
        {
            GameObject go = Instantiate(prefabCoin, transform);
            coin = go.GetComponent<ItemCoin>();
        }
        arrayCoins.Add(coin);
        return coin;
    }

    /// <summary>
    /// Being an iterator, the callback is stored only when the enumerator is first advanced, for
    /// example through StartCoroutine. Simply calling the method stores nothing.
    /// </summary>
    public IEnumerator SetCallback(System.Action callBackFinish)
    {
        _callBackFinish = callBackFinish;
        yield return null;
    }
    // Update is called once per frame
    void Update()
    {
        ItemCoin coin;
        // Iterating backwards lets RemoveAt run without skipping the next coin.
        for (int i = (arrayCoins.Count - 1); i >= 0; i--)
        {
            coin = arrayCoins[i];
            coin.EnterFrame();

            if (coin.state == 2)
            {
                arrayCoins.RemoveAt(i);
                arrayLibCoins.Add(coin);
                _coinsCallected++;
                // A sound plays on every 4th arrival, chosen at random from two. The int overload
                // of Random.Range returns 0 or 1.
                if (_coinsCallected % 4 == 0)
                {
                    if (Random.Range(0, 2) == 0)
                    {

                        ManagerSounds.PlayEffect("fx_gathercoins1");
                    }
                    else
                    {
                        ManagerSounds.PlayEffect("fx_gathercoins2");
                    }
                }
            }
        }

        // Fires once per Activate, when fewer than half the coins are still moving. With 10 coins
        // it fires once 4 remain; with 1 coin once it arrives.
        if ((arrayCoins.Count * 2 < _totalCoins) && (!empty))
        {
            empty = true;
            if (_callBackFinish != null)
            {
                _callBackFinish.Invoke();
            }
        }
    }
}
