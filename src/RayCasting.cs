/*
 * Samples what a camera sees by casting a precision × precision grid of rays through evenly spaced
 * screen points. Hits on objects that carry a species component are collected into a ScoreObject.
 * The grid points are computed once in Start from the camera's pixel size, and the camera stays
 * disabled except during Cast.
 */
using UnityEngine;

public class RayCasting : MonoBehaviour
{
    //number of rays is precision^2
    public int precision;

    RaycastHit hit;
    Ray[] rays;

    float deltaWidth;
    float deltaHeight;
    int width;
    int height;
    Vector2[] pos;

    // Start is called before the first frame update
    void Start()
    {
        pos = new Vector2[precision * precision];
        rays = new Ray[precision * precision];

        width = gameObject.GetComponent<Camera>().pixelWidth;
        height = gameObject.GetComponent<Camera>().pixelHeight;

        // Dividing by precision - 1 puts the first and last columns on the two screen edges:
        // precision 3 over 600 pixels gives x = 0, 300, 600.
        deltaWidth = width / (float) (precision - 1);
        deltaHeight = height / (float) (precision - 1);

        for (int i = 0; i < precision * precision; i++)
        {
            // Grid points are stored row by row: i = 4 with precision 3 gives row 1, column 1.
            int h = i / precision;
            int w = (i % precision);
            pos[i] = new Vector2(w * deltaWidth, h * deltaHeight);
        }
        
        gameObject.GetComponent<Camera>().enabled = false;
    }
    
    //stores the summarizing data
    public ScoreObject Cast()
    {
        gameObject.GetComponent<Camera>().enabled = true;
        
        ScoreObject scoreObject = new ScoreObject(precision);

        for (int i = 0; i < precision * precision; i++)
        {
            rays[i] = gameObject.GetComponent<Camera>().ScreenPointToRay(pos[i]);

            // Rays stop at 100 units, so anything farther away is ignored.
            if (Physics.Raycast(rays[i], out hit, 100))
            {
                if (hit.collider.GetComponent<species>())
                {
                    //relativePos used in predictions (e.g. the position on the screen)
                    var relativePos = new Vector2(pos[i].x / width, pos[i].y / height);

                    // The position is passed as a fraction of the screen size, so pixel (300, 0)
                    // on a 600-wide screen becomes (0.5, 0).
                    scoreObject.addHit(relativePos, hit);
                }
            }
        }
        
        gameObject.GetComponent<Camera>().enabled = false;
        
        return scoreObject;
    }
}
