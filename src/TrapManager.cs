/*
 * Declares an empty component that adds no behaviour to its object.
 */
using UnityEngine;

[System.Serializable]
public class TrapManager : MonoBehaviour
{
}
