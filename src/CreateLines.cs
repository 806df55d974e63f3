using Sirenix.OdinInspector;
using UnityEngine;

public class CreateLines : MonoBehaviour
{
    public GameObject dot;
    public int numPoints = 7;
    public Transform[] positionOfMap;
    public float distanceFromCenterOfMap = 0.5f;
    private Transform parent;

    /// <summary>
    /// Spaces numPoints dots evenly from a toward b, never reaching b. With numPoints 7 and a
    /// distance of 7 they sit at 0, 1, ... 6.
    /// </summary>
    private Vector2[] LerpByDistance(Vector2 a, Vector2 b, Transform parent)
    {
        Vector2[] results = new Vector2[numPoints];
        Vector2 AB = b - a;

        //get the target quantity
        float distance = AB.magnitude;

        //normalize the vector to have a direction and to have better control of our quantity
        Vector2 direction = AB.normalized;


        for (int i = 0; i < numPoints; i++)
        {
            //per point, we want to increase the quantity
            results[i] = a + direction * (distance / (numPoints)) * i;
            Instantiate(dot, results[i], Quaternion.identity, parent);
        }

        return results;
    }

    /// <summary>
    /// Editor button: lays dots between each consecutive pair of map points, one new GameObject per
    /// segment.
    /// </summary>
    [Button]
    public void DrawLines()
    {
        for (int i = 0; i < positionOfMap.Length - 1; i++)
        {
            GameObject line = new GameObject("Line_" + i.ToString("00"));
            Vector3 startPos = GetNewPosition(positionOfMap[i].position, positionOfMap[i + 1].position, distanceFromCenterOfMap, false);
            Vector3 endPos = GetNewPosition(positionOfMap[i + 1].position, positionOfMap[i].position, distanceFromCenterOfMap, true);
            // The dots go under the segment's GameObject: the parameter hides the parent field.
            LerpByDistance(startPos, endPos, line.transform);
           
        }
    }

    private Vector3 GetNewPosition(Vector3 start, Vector3 end, float distance, bool isEndPos)
    {
        Vector3 result;
        if (!isEndPos)
        {
            result = start + distance * (Vector3.Normalize(end - start));
        }
        else
        {
            // The end is pulled back half as far as the start is pushed in. With a distance of 0.5
            // that is 0.25 from the end point.
            result = start - distance * Vector3.Normalize(start - end) * 0.5f;
        }
        return result;
    }
}
