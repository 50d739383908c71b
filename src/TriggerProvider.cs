/*
 * Forwards each 2D trigger-enter event to the onTriggerEnter delegate, if one is assigned, so
 * other scripts can react.
 */
using System;
using UnityEngine;

public class TriggerProvider : MonoBehaviour
{
    public Action<Collider2D> onTriggerEnter;

    void raiseOnTriggerEnter(Collider2D collider)
    {
        if (onTriggerEnter != null)
            onTriggerEnter(collider);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        raiseOnTriggerEnter(collision);
    }
}
