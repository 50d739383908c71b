/*
 * Moves a coin through a chain of waypoints, one straight segment at a time, while an outside
 * caller drives EnterFrame each frame; state is 1 while moving and 2 once hidden after the last
 * waypoint.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCoin : MonoBehaviour
{
  public int state;

  public Vector3 fromPoint;
  public Vector3 toPoint;
  public float speed;
  public float lineValue;
  public List<DataCoinMove> arrayPoints;
  public int index;
  public DataCoinMove currentDataCoinMove;

  public void Activate(Vector3 point, params DataCoinMove[] list)
  {
    lineValue = 0;
    state = 1;
    transform.position = point;
    arrayPoints = new List<DataCoinMove>();
    foreach (DataCoinMove item in list)
    {
      arrayPoints.Add(item);
    }

    index = 0;
    fromPoint = point;
    // The list must hold at least one entry, since index 0 is read at once.
    currentDataCoinMove = arrayPoints[index];
    toPoint = currentDataCoinMove.point;
    speed = currentDataCoinMove.speed;
    gameObject.SetActive(true);
  }

  public void Next()
  {
    index++;
    if (index < arrayPoints.Count)
    {
      fromPoint = currentDataCoinMove.point;
      currentDataCoinMove = arrayPoints[index];
      toPoint = currentDataCoinMove.point;
      lineValue = 0;
      speed = currentDataCoinMove.speed;
    }
    else
    {
      Hide();
    }
  }

  public void Hide()
  {
    state = 2;
    gameObject.SetActive(false);
  }

  public void EnterFrame()
  {
    if (state == 1)
    {
      lineValue += speed * Time.deltaTime;
      // damp is subtracted per call, not per second; e.g. speed 2, damp 0.1 and deltaTime 0.05
      // advance lineValue by 0.1, then by 0.095 on the next frame.
      speed -= currentDataCoinMove.damp;

      if (1 <= lineValue)
      {
        lineValue = 1;
      }
      transform.position = Vector3.Lerp(fromPoint, toPoint, lineValue);

      if (lineValue == 1)
      {
        Next();
      }
    }
  }
}
