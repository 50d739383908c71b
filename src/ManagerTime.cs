/*
 * Runs an Action after a delay by starting a coroutine on this singleton; the wait ends without
 * calling the action if its GameObject is deactivated or destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ManagerTime : MonoBehaviour {
    public static ManagerTime Instance {
        get { return _instance; }
    }

    private static ManagerTime _instance = null;


    public List<Coroutine> arrayCoroutine;

    void Awake() {
        //Singleton
        if (_instance == null) {
            _instance = this;

            arrayCoroutine = new List<Coroutine>();
        }
    }

    public void Delay(float delayTime, Action action) {
        StartCoroutine(DelayCallBack(delayTime, action));
    }

    private IEnumerator DelayCallBack(float delayTime, Action action) {
        // WaitForSeconds uses scaled time, so a timeScale of 0 holds the action.
        yield return new WaitForSeconds(delayTime);

        action.Invoke();
    }
}
