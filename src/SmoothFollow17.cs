/*
 * Moves a camera after the player in two smoothed stages. First a follow point eases toward the
 * target minus CameraOffset, then this object eases toward the follow point. TargetCam then takes
 * x from the smoothed position and y from the follow point, either of which can be mirrored.
 * TargetCam is also held within MaxDistanceX and MaxDistanceY of the target.
 */
using UnityEngine;


public class SmoothFollow17 : MonoBehaviour {
	

	[Header("Цель")]
	public Transform target;
	[Header("Камера")]
	public Transform TargetCam;
	[Header("Точка следящая за целью")]
	public Transform FollowCam;
	[Header("Сглаживание следящей точки")]
	public float smoothDampTimeFollowCam = .4f;
	[Header("Сглаживание камеры")]
	public float smoothDampTime = 0.2f;
	[Header("Сдвиг камеры")]
	public Vector3 CameraOffset;	
	[Header("Инверсия по оси X")]
	public bool   invertX;
	[Header("Инверсия по оси Y")]
	public bool   invertY;
	[Header("Максимальная дистанция по оси X")]
	public float  MaxDistanceX;
	[Header("Максимальная дистанция по оси Y")]
	public float  MaxDistanceY;
	
	
	public GameObject cameraWeather;
	
	private Vector3 _smoothDampVelocity;
	private Vector3 _smoothDampVelocityTohk;
	
	private float distanceX;
	private float distanceY;
	private float posX;
	private float posY;

	// Use this for initialization



    int ntim;
    /// <summary>
    /// LateUpdate acts only once ntim exceeds zad, so a value of 2 first acts on the fourth call
    /// and -1 acts on the first.
    /// </summary>
    private int zad = 2;
    void Start () {

        target = Camera.main.GetComponent<SelectPlayer>().Players[GB.PLAYER].GetComponent<join>().centr.transform;
        FollowCam.position = new Vector3 (target.position.x - CameraOffset.x, target.position.y - CameraOffset.y, FollowCam.position.z);
		
		// With no saved camera position, the camera is snapped onto the target and smoothing
		// starts at once.
		if (GB.savCam == new Vector3 (0,0,0) ){
			zad = -1;
			transform.position = new Vector3 (target.position.x - CameraOffset.x, target.position.y - CameraOffset.y, transform.position.z);
		print("CAMERA MOV");}
    }

	void LateUpdate () {
		
		if (ntim > zad) {
			Vector3 _toFollow = Vector3.SmoothDamp (FollowCam.transform.position, target.position - CameraOffset, ref _smoothDampVelocityTohk, smoothDampTimeFollowCam);
			FollowCam.transform.position = _toFollow;
			
			Vector3 _to = Vector3.SmoothDamp (transform.position, FollowCam.position, ref _smoothDampVelocity, smoothDampTime);
			transform.position = _to;
			// Mirrors the camera's lag across the follow point, for use when an axis is inverted.
			Vector3 _toTarget = FollowCam.position + (FollowCam.position - _to); 
			posX = _to.x;
			posY = FollowCam.transform.position.y;
			
			if(invertX){
			posX = _toTarget.x;	}
			if(invertY){
			posY = _toTarget.y;	}
			distanceX = (FollowCam.transform.position.x - target.position.x);
			distanceY = (FollowCam.transform.position.y - target.position.y);
			
			if (Mathf.Abs (distanceX) > 0) {
				// The further the follow point lags in x, the faster it catches up: a lag of 2
				// gives 0.8 and a lag of 8 gives 0.2.
				smoothDampTimeFollowCam = ((10 - (Mathf.Abs (distanceX)))/10);
			}
			
			// Example: target y 5, MaxDistanceY 3 and follow point y 9 give a distance of 4, so
			// the camera y is pinned at 8.
			if(distanceY >= MaxDistanceY){
				posY = (target.position.y + MaxDistanceY); 	
			}
			
			if(distanceY <= -MaxDistanceY){
				posY = (target.position.y - MaxDistanceY); 	 
			}
			
			if(distanceX >= MaxDistanceX){
				posX = (target.position.x + MaxDistanceX); 	
			}
			
			if(distanceX <= -MaxDistanceX){
				posX =  (target.position.x - MaxDistanceX); 	 
			}
			
			if (!GB.CameraFollowOff) {
				TargetCam.position = new Vector3 (posX, posY, TargetCam.position.z);
			}
		}
        ntim++;
		}
	}
