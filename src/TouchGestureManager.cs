using Garmerel.Utils;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchGestureManager : Singleton<TouchGestureManager>
{
  /// <summary>
  /// int.MaxValue marks the mouse pointer, which is checked without a finger id.
  /// </summary>
  public static bool IsOverUi(int fingerId)
  {
      return (fingerId == int.MaxValue) ? EventSystem.current.IsPointerOverGameObject() : EventSystem.current.IsPointerOverGameObject(fingerId);
  }
  
  /// <summary>
  /// A button held past its press frame is checked first, then press, then release. Returns null
  /// when the left button is idle.
  /// </summary>
  private Touch? ConvertMouseToTouch()
  {
      if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
      {
          return new Touch()
          {
              fingerId = int.MaxValue, position = Input.mousePosition, phase = TouchPhase.Moved
          };
      }
      if (Input.GetMouseButtonDown(0))
      {
          return new Touch()
          {
              fingerId = int.MaxValue, position = Input.mousePosition, phase = TouchPhase.Began
          };
      }
      if (Input.GetMouseButtonUp(0))
      {
          return new Touch()
          {
              fingerId = int.MaxValue, position = Input.mousePosition, phase = TouchPhase.Ended
          };
      }

      return null;
  }
}
