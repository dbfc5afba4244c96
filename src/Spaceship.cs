/*
 * Sends a "Found" "Spaceship" message with value 1 on each Player entry.
 */
using PixelCrushers;
using UnityEngine;

public class Spaceship : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            MessageSystem.SendMessage(this, "Found", "Spaceship", new object[] { 1 });
        }
    }
}
