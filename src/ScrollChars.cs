/*
 * Subclass of ScrollItems that adds no members of its own.
 */
using UnityEngine;

public class ScrollChars : ScrollItems 
{
}
