/*
 * Declares the callbacks a gaze pointer receives: enable and disable, gaze start, stay and exit on
 * a target, and trigger start, progress with a timer value, and end.
 */
using UnityEngine;

public interface ICardboardPointer {
  void OnGazeEnabled();
  void OnGazeDisabled();
  void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition);
  void OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition);
  void OnGazeExit(Camera camera, GameObject targetObject);	
  void OnGazeTriggerStart(Camera camera);
  void OnGazeTriggerProcces(Camera camera,float timer);
  void OnGazeTriggerEnd(Camera camera);
	
}
