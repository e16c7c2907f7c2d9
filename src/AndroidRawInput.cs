/*
 * Measures a two-finger twist. When touches with finger ids 0 and 1 are both down, the vector
 * between them on the first such frame is kept, and each frame rotateAngle becomes the signed
 * angle in degrees from it to the current vector. Otherwise all three fields reset. The object
 * survives scene loads.
 */
using UnityEngine;

public class AndroidRawInput : MonoBehaviour {
    public bool isRotateReady;
    public float rotateAngle;
    public int rotateTouchCount;
    Touch touch0;
    Touch touch1;
    Vector2 initRotateVector;

	void Start(){
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Update(){
		rotateTouchCount = 0;
        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId == 0)
            {
                touch0 = touch;
                rotateTouchCount++;
            }
            if (touch.fingerId == 1)
            {
                touch1 = touch;
                rotateTouchCount++;
            }
        }

        if (rotateTouchCount == 2)
        {
            if (isRotateReady == false)
            {
                isRotateReady = true;
                initRotateVector = touch1.position - touch0.position;
            }

            rotateAngle = Vector2.Angle(initRotateVector, (touch1.position - touch0.position));
            rotateAngle *= GetSign(initRotateVector, (touch1.position - touch0.position));
        }
        else
        {
            isRotateReady = false;
            initRotateVector = Vector2.zero;
            rotateAngle = 0.0f;
        }
    }

    /// <summary>
    /// Sign of the z part of the cross product: from (1,0) to (0,1) gives z = 1, so that
    /// counterclockwise quarter turn yields +90.
    /// </summary>
    int GetSign(Vector2 fromVector, Vector2 toVector)
    {
        Vector3 from3d = new Vector3(fromVector.x, fromVector.y, 0.0f);
        Vector3 to3d = new Vector3(toVector.x, toVector.y, 0.0f);

        Vector3 cross = Vector3.Cross(from3d, to3d);

        if (cross.z > 0)
        {
            return 1;
        }
        else if (cross.z < 0)
        {
            return -1;
        }

        return 0;
    }
}
