// Plain stand-in for the SensorToolkit add-on's trigger sensor: raises its events when a collider with
// the given tag enters or leaves this object's trigger (the game wires them in its views).
using UnityEngine;
using UnityEngine.Events;

namespace SensorToolkit
{
    public class TriggerSensor : MonoBehaviour
    {
        public string detectsTag = "Player";
        public UnityEvent onDetected = new UnityEvent();
        public UnityEvent onLostDetection = new UnityEvent();

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag(detectsTag)) onDetected.Invoke();
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag(detectsTag)) onLostDetection.Invoke();
        }
    }
}
