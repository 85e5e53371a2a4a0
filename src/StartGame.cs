/*
 * At scene start, resizes the 2D box collider of each of the three named boxes so it covers the
 * box's RectTransform rectangle. Each box must exist in the scene and carry both components;
 * otherwise Find or GetComponent returns null and the loop throws.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        string[] boxes = { "Category_1", "Category_2", "Unsorted" };

        foreach (string box in boxes)
        {
            GameObject objBox = GameObject.Find(box);
            BoxCollider2D colBox = objBox.GetComponent<BoxCollider2D>();

            RectTransform rt = objBox.GetComponent<RectTransform>();

            // Infinite starting bounds let the first corner set both min and max.
            Vector2 minPosition = new Vector2(float.PositiveInfinity, float.PositiveInfinity);
            Vector2 maxPosition = new Vector2(float.NegativeInfinity, float.NegativeInfinity);

            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);

            foreach (Vector3 corner in corners)
            {
                minPosition.x = Mathf.Min(minPosition.x, corner.x);
                minPosition.y = Mathf.Min(minPosition.y, corner.y);
                maxPosition.x = Mathf.Max(maxPosition.x, corner.x);
                maxPosition.y = Mathf.Max(maxPosition.y, corner.y);
            }

            // World-space width and height of the rectangle.
            Vector2 canvasSize = maxPosition - minPosition;
            // BoxCollider2D.size is in local units, so dividing by lossyScale undoes inherited
            // scaling; e.g. a 200-unit-wide rect at scale 0.5 gives size 400.
            Vector2 correctedBoxColliderSize = canvasSize / new Vector2(objBox.transform.lossyScale.x, objBox.transform.lossyScale.y);

            colBox.size = correctedBoxColliderSize;

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
