/*
 * Estimates how far each of two towers, found by tag, must be tipped before it falls, and turns
 * that into shake offsets for the ShakeTheGround on this same object. A quarter second after
 * Start, setEarthquakeDistance calls CalcEr for each tower. CalcEr combines the mass-weighted
 * centre from GetCenterOfMass with the ground-touching foot span from GetFeet, measuring height
 * from the top of this object's collider. The two resulting rises are converted to horizontal and
 * vertical offsets, averaged and written into horizonOffset and verticalOffset. They take effect
 * only when SetStartShaking next copies them into its step vectors.
 */
using System;
using UnityEngine;

public class TheMath : MonoBehaviour
{
    public string TowerTag1 = string.Empty;
    public string TowerTag2 = string.Empty;
    public float ratioDXtoDY = 1.0F;

    private float ER1;
    private float ER2;
    private float floorHeight;
    private GameObject ground;

    private void Start()
    {
        ground = gameObject;
        // The top face of this object's collider serves as the floor level for every height in
        // CalcEr.
        floorHeight = transform.collider.bounds.max.y;
        // Invoke calls the method by its name string, so renaming setEarthquakeDistance would stop
        // the delayed call without an error.
        Invoke("setEarthquakeDistance", 0.25f);
    }

    private Vector3 GetCenterOfMass(string target)
    {
        GameObject tower = GameObject.FindGameObjectWithTag(target);
        Vector3 centerofMass = Vector3.zero;
        float mass = 0.0F;
        if (tower != null)
        {

            // GetComponentInChildren returns the tower's own Transform first, and enumerating a
            // Transform visits its direct children. So only the first level of blocks is summed.
            Transform children = tower.GetComponentInChildren<Transform>();

            foreach (Transform child in children)
            {
                // This is a mass-weighted average: a 1 kg block at x=0 and a 3 kg block at x=4
                // give x=3.
                centerofMass += child.rigidbody.worldCenterOfMass * child.rigidbody.mass;
                mass += child.rigidbody.mass;
            }

            centerofMass /= mass;
            return centerofMass;
        }
        return Vector3.zero;
    }

    private float GetTowerMass(string target)
    {
        GameObject tower = GameObject.FindGameObjectWithTag(target);
        float mass = 0.0F;

        if (tower != null)
        {

            Transform children = tower.GetComponentInChildren<Transform>();

            foreach (Transform child in children)
            {
                mass += child.rigidbody.mass;
            }
            return mass;
        }
        return 0.0F;
    }

    private float[] GetFeet(string target)
    {
        GameObject tower = GameObject.FindGameObjectWithTag(target);

        // Holds the leftmost and rightmost x of the blocks touching the ground. If none touch, or
        // there is no such tower, it stays at (+inf, -inf).
        float[] feet = new float[2] { float.PositiveInfinity, float.NegativeInfinity };

        if (tower == null)
        {
            return feet;
        }

        Transform children = tower.GetComponentInChildren<Transform>();

        foreach (Transform child in children)
        {
            // Only blocks whose BlockCollision reports ground contact count as feet.
            if (child.GetComponent<BlockCollision>() != null && child.GetComponent<BlockCollision>().isTouchingGround)
            {
                if (feet[0] > child.collider.bounds.min.x)
                {
                    feet[0] = child.collider.bounds.min.x;
                }
                if (feet[1] < child.collider.bounds.max.x)
                {
                    feet[1] = child.collider.bounds.max.x;
                }
            }
        }
        return feet;
    }

    public float CalcEr(string target)
    {

        Vector3 centerOfmass = GetCenterOfMass(target);
        float[] xFeet = GetFeet(target);
        // With no block on the ground there is no foot edge to tip over, so no height is gained.
        if (xFeet[0] > xFeet[1])
        {
            return 0.0F;
        }

        // Height of the centre of mass above the floor, and its distances to the two foot edges.
        float Dy = Math.Abs(centerOfmass.y - floorHeight);
        float Dx1 = Math.Abs(xFeet[0] - centerOfmass.x);
        float Dx2 = Math.Abs(xFeet[1] - centerOfmass.x);
        // The nearer edge gives the smaller rise, so it alone sets the result.
        float Dx = Dx1 < Dx2 ? Dx1 : Dx2;

        // This is the distance from the centre of mass to that edge, and pivoting about the edge
        // raises the centre to this height. The rise is therefore distTemp - Dy; for example, Dy 2
        // and Dx 1.5 give 2.5, a rise of 0.5.
        float distTemp = (float)Math.Sqrt(Dy * Dy + Dx * Dx);


        return distTemp - Dy;
    }

    public void setEarthquakeDistance()
    {
        // Returns without changing anything when this object has no ShakeTheGround.
        if (ground == null || ground.GetComponent<ShakeTheGround>() == null) { return; }

        ER1 = CalcEr(TowerTag1);
        ER2 = CalcEr(TowerTag2);

        float mass1 = GetTowerMass(TowerTag1);
        float mass2 = GetTowerMass(TowerTag2);

        print(TowerTag1 + "  " + ER1 + ", " + mass1);
        print(TowerTag2 + "  " + ER2 + ", " + mass2);

        float amplitudeDur = ground.GetComponent<ShakeTheGround>().shakeTime;
        float Vdx = 3.5f; // m/sec
        // Both factors equal 2 when ratioDXtoDY is 1. A larger ratio shrinks the horizontal factor
        // and grows the vertical one, giving a larger horizontal and a smaller vertical offset.
        float Adx2dy = (1.0F + 1.0F / (ratioDXtoDY * ratioDXtoDY));
        float Adxdy = (1 + ratioDXtoDY * ratioDXtoDY);
        // With ratio 1 and shakeTime 3, both DX and DY come to 2·16π²·3.5³/(9·9.81), about 153.4.
        // A longer shakeTime lowers them and so raises the offsets.
        float DX = (Adx2dy) * 16f * (Mathf.PI * Mathf.PI) * Vdx * Vdx * Vdx / (amplitudeDur * amplitudeDur * 9.81f);
        float DY = (Adxdy) * 16f * (Mathf.PI * Mathf.PI) * Vdx * Vdx * Vdx / (amplitudeDur * amplitudeDur * 9.81f);
        // The offset scales with the square root of the rise: ER 0.5 with DX 153.4 gives about
        // 0.057. A tower with ER 0 contributes 0.
        float D1x = (float)Math.Sqrt(ER1 / DX);
        float D1y = (float)Math.Sqrt(ER1 / DY);
        float D2x = (float)Math.Sqrt(ER2 / DX);
        float D2y = (float)Math.Sqrt(ER2 / DY);

        //D is allowd-distance
		ground.GetComponent<ShakeTheGround>().horizonOffset = (D1x + D2x) / 2.0f;
        ground.GetComponent<ShakeTheGround>().verticalOffset = (D1y + D2y) / 2.0f;
    }
}
