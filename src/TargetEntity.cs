/*
 * Sends a "Kill" "Target" message with value 1 on each Player entry.
 */
using PixelCrushers;
using UnityEngine;

public class TargetEntity : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            MessageSystem.SendMessage(this, "Kill", "Target", new object[] { 1 });
        }
    }
}
