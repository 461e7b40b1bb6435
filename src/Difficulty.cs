/*
 * Holds the Level enum; the component itself has no members.
 */
using UnityEngine;

public class Difficulty : MonoBehaviour
{
    public enum Level
    {
        Easy = 0,
        Medium = 1,
        Hard = 2,
    }
}
