/*
 * MonoBehaviour base holding a public uniqueName string, which Tool extends.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public string uniqueName;
}
